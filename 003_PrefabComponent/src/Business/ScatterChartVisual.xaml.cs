/*
 * Code-behind for a WPF Border-based element whose constructor only loads the content defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using PrefabComponent.Base;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Interaction logic for ScatterChartVisual.xaml
    /// </summary>
    public partial class ScatterChartVisual : Border
    {
        public ScatterChartVisual()
        {
            InitializeComponent();
        }
    }
}
