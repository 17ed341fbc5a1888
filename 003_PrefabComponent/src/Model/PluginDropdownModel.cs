using System.Collections.Generic;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// One dropdown of a plug-in title bar: its items, the selected index and the handler of a
    /// new selection.
    /// </summary>
    public partial class PluginDropdownModel : BaseModel
    {
        [ObservableProperty]
        private IList<DropdownItem> itemsSource;

        [ObservableProperty]
        private int selectedIndex;

        [ObservableProperty]
        private double minWidth;

        public SelectionChangedEventHandler SelectionChanged { get; set; }
    }
}
