/*
 * Code-behind for the block event prefab that only loads its XAML markup.
 */
using PrefabComponent.Base;

namespace PrefabComponent.Business.BlockEvent.View
{
    /// <summary>
    /// BlockEventView.xaml 的交互逻辑
    /// </summary>
    public partial class BlockEventView : BasePrefab
    {
        public BlockEventView()
        {
            InitializeComponent();
        }
    }
}
