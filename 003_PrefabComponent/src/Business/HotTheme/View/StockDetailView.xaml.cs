/*
 * Code-behind for a prefab view with no logic of its own; the constructor only loads the XAML
 * layout through InitializeComponent.
 */
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.Business.HotTheme.View
{
    /// <summary>
    /// StockDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class StockDetailView : BasePrefab
    {
        public StockDetailView()
        {
            InitializeComponent();
        }
    }
}
