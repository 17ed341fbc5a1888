using System.Collections.ObjectModel;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// One item of a plug-in title bar's menu, with its sub-items and click/check handlers.
    /// </summary>
    public partial class PluginMenuItemModel : BaseModel
    {
        [ObservableProperty]
        private string headerName;

        [ObservableProperty]
        private bool isChecked;

        [ObservableProperty]
        private bool isCheckable;

        [ObservableProperty]
        private object tag;

        /// <summary>
        /// Items of one group are checked one at a time.
        /// </summary>
        public string GroupName { get; set; }

        public RoutedEventHandler Checked { get; set; }

        public RoutedEventHandler Click { get; set; }

        public ObservableCollection<PluginMenuItemModel> ChildMenuList { get; set; }
    }
}
