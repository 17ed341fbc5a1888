using PrefabComponent.Base;

namespace PrefabComponent.Business.HotTheme.View
{
    /// <summary>
    /// The theme summary strip: the label and value of each item of a ThemeSummaryViewModel.
    /// </summary>
    public partial class ThemeSummaryView : BasePrefab
    {
        public ThemeSummaryView()
        {
            InitializeComponent();
        }
    }
}
