using PrefabComponent.Base;
using System.Windows;
using PrefabComponent.ViewModel;

namespace PrefabComponent.UI;

/// <summary>
/// 扇形图图例
/// </summary>
public partial class CircularLegend : BasePrefab
{
    /// <summary>
    /// 初始化
    /// </summary>
    public CircularLegend()
    {
        // Builds the XAML tree; the legend items come from the DataContext's CircularLegendItems
        // binding.
        InitializeComponent();
    }


}
