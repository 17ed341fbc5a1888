/*
 * Code-behind for a simple bar chart Border that only loads its XAML content, with no data-context
 * or visibility wiring.
 */
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Business;
using PrefabComponent.Prefab.Component;

namespace PrefabComponent.Business
{
    /// <summary>
    /// SimpleBarChartVisual.xaml 的交互逻辑
    /// </summary>
    public partial class SimpleBarChartVisual : Border
    {
        public SimpleBarChartVisual()
        {
            InitializeComponent();
        }
    }
}
