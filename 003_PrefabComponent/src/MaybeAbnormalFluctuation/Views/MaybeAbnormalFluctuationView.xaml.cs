using PrefabComponent.Base;

namespace MaybeAbnormalFluctuation.Views
{
    /// <summary>
    /// The view of MaybeAbnormalFluctuationViewModel: its table.
    /// </summary>
    public partial class MaybeAbnormalFluctuationView : BasePrefab
    {
        public MaybeAbnormalFluctuationView()
        {
            InitializeComponent();
        }
    }
}
