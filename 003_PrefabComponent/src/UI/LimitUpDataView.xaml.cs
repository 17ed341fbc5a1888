using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// The limit-up data table of a LimitUpDataViewModel.
    /// </summary>
    public partial class LimitUpDataView : BasePrefab
    {
        public LimitUpDataView()
        {
            InitializeComponent();
        }
    }
}
