using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// The view of PerformanceForcastViewModel: the latest-results table over the history table.
    /// </summary>
    public partial class PerformanceForcastView : BasePrefab
    {
        public PerformanceForcastView()
        {
            InitializeComponent();
        }
    }
}
