using PrefabComponent.Base;

namespace PrefabComponent.Components.AigcStockTableContainer
{
    /// <summary>
    /// The view of AigcStockTableContainerViewModel: its title bar over its stock table.
    /// </summary>
    public partial class AigcStockTableContainerView : BasePrefab
    {
        public AigcStockTableContainerView()
        {
            InitializeComponent();
        }
    }
}
