/*
 * Code-behind for a prefab content item whose constructor only loads its markup-defined layout.
 */
using PrefabComponent.Base;
using System.Windows;

namespace PrefabComponent.UI
{
    /// <summary>
    /// ContentItem.xaml 的交互逻辑
    /// </summary>
    public partial class ContentItem : BasePrefab
    {
        public ContentItem()
        {
            InitializeComponent();
        }
    }
}
