/*
 * Code-behind for the rise/fall statistics view; its constructor only loads the XAML through
 * InitializeComponent.
 */
using PrefabComponent.Base;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace RiseFallStatistics.Views
{
    /// <summary>
    /// RiseFallStatisticsView.xaml 的交互逻辑
    /// </summary>
    public partial class RiseFallStatisticsView : BasePrefab
    {
        public RiseFallStatisticsView()
        {
            InitializeComponent();
        }
    }
}
