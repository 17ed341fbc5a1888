/*
 * Holds the bindable state of one dropdown: its key, visible and enabled flags, a selected key
 * string and its item list. The toolkit's source generator turns each ObservableProperty field
 * into a public property that raises change notifications, which is why the class is partial.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;
using System.Collections.ObjectModel;

namespace PrefabComponent.Model.TitleBar
{
    public partial class ComboxConfigModel:BaseModel
    {
        /// <summary>
        /// 键
        /// </summary>
        [ObservableProperty]
        private string key=string.Empty;

        /// <summary>
        /// Starts true, so a new dropdown counts as shown until IsVisible is set to false.
        /// </summary>
        [ObservableProperty]
        private bool isVisible=true;

        /// <summary>
        /// 是否启用
        /// </summary>
        [ObservableProperty]
        private bool isEnabled = true;

        /// <summary>
        /// 选中的项的key
        /// </summary>
        [ObservableProperty]
        private string selectedKey = string.Empty;

        /// <summary>
        /// 项集合
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ComboxItemModel> items = new ObservableCollection<ComboxItemModel>();

    }
}
