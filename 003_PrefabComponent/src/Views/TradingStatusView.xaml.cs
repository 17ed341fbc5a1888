using PrefabComponent.Base;

namespace PrefabComponent.Views
{
    /// <summary>
    /// The trading status: the market's security, its state, trade date and server time.
    /// </summary>
    public partial class TradingStatusView : BasePrefab
    {
        public TradingStatusView()
        {
            InitializeComponent();
        }
    }
}
