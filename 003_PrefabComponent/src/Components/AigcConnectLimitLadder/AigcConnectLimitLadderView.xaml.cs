using PrefabComponent.Base;

namespace PrefabComponent.Components.AigcConnectLimitLadder
{
    /// <summary>
    /// The limit-up ladder: one row per rung, its stocks painted as ladder cells.
    /// </summary>
    public partial class AigcConnectLimitLadderView : BasePrefab
    {
        public AigcConnectLimitLadderView()
        {
            InitializeComponent();
        }
    }
}
