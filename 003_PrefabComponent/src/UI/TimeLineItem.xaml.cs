/*
 * Code-behind for a timeline item prefab whose constructor only loads its markup-defined layout.
 */
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.UI
{
    /// <summary>
    /// TimeLineItem.xaml 的交互逻辑
    /// </summary>
    public partial class TimeLineItem : BasePrefab
    {
        public TimeLineItem()
        {
            InitializeComponent();
        }
    }
}
