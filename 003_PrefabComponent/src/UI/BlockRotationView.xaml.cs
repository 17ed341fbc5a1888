using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// The rotation table beside the rank-frequency table of a BlockRotationViewModel.
    /// </summary>
    public partial class BlockRotationView : BasePrefab
    {
        public BlockRotationView()
        {
            InitializeComponent();
        }
    }
}
