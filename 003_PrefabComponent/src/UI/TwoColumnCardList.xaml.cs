/*
 * Loads the two-column list's markup in its constructor and leaves theme-change handling empty,
 * adding no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// TwoColumnCardList.xaml 的交互逻辑
    /// </summary>
    public partial class TwoColumnCardList : BasePrefab
    {
        public TwoColumnCardList()
        {
            InitializeComponent();
        }

        public override void HandleThemeColorChanged()
        {
        }
    }
}
