/*
 * Loads the chart's markup only. Unlike the leftward chart, it has no scroll handling, and it
 * ignores theme changes.
 */
using Privotec.UI;
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// RightwardBarChart.xaml 的交互逻辑
    /// </summary>
    public partial class RightwardBarChart : BasePrefab
    {
        public RightwardBarChart()
        {
            InitializeComponent();
        }

        public override void HandleThemeColorChanged()
        {
        }
    }
}
