/*
 * Plain data for one menu entry: header text, an arbitrary key object, check and enable flags, and
 * an icon key. It raises no change notifications, so edits after binding don't refresh the view.
 */
namespace PrefabComponent.ViewModel
{
    public class MenuItemData
    {
        public string Header { get; set; }
        public object Key { get; set; } // 菜单项的键
        public bool IsChecked { get; set; }
        public bool IsEnabled { get; set; } = true;
        public string IconKey { get; set; }

        public MenuItemData(string header, object key, bool isChecked = false)
        {
            Header = header;
            Key = key;
            IsEnabled = true;
            IsChecked = isChecked;
        }
    }

}
