using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// The bonus-ranking table of an IndustryBonusRankingViewModel.
    /// </summary>
    public partial class BonusRankingView : BasePrefab
    {
        public BonusRankingView()
        {
            InitializeComponent();
        }
    }
}
