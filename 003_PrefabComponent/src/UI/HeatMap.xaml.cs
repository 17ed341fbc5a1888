/*
 * A XAML-backed prefab control that only loads its markup in the constructor and answers theme
 * colour changes with an empty override.
 */
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.UI
{
    /// <summary>
    /// HeatMap.xaml 的交互逻辑
    /// </summary>
    public partial class HeatMap : BasePrefab
    {
        public HeatMap()
        {
            InitializeComponent();
        }

        public override void HandleThemeColorChanged()
        {
           
        }

       
    }
}
