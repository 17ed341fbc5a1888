/*
 * Loads the card list's markup and adds nothing else, and it ignores theme-change notifications.
 */
using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// OneColumnCardList.xaml 的交互逻辑
    /// </summary>
    public partial class OneColumnCardList : BasePrefab
    {
        public OneColumnCardList()
        {
            InitializeComponent();
        }

        public override void HandleThemeColorChanged()
        {
        }
    }
}
