/*
 * Model for an icon column whose icon varies per data item: the icon key, its fill key and a sort
 * weight each raise a change notification when set, so a bound cell can restyle itself.
 */
using Privotec.UI;
using PrefabComponent.Resource;

namespace PrefabComponent
{
    //图标的Column 需要根据数据显示的；
    public class IconColumnModel :ColumnModel
    {
        private string _iconKey;
        public string IconKey
        {
            get => _iconKey;
            set
            {
                _iconKey = value;
                NotifyPropertyChanged(nameof(IconKey));
            }
        }

        private string _iconFillKey;
        public string IconFillKey
        {
            get => _iconFillKey;
            set
            {
                _iconFillKey = value;
                NotifyPropertyChanged(nameof(IconFillKey));
            }
        }

        /// <summary>
        /// The weight is stored in _sortID; no ordering is applied here, it is only exposed to
        /// callers.
        /// </summary>
        private int _sortID;
        public int SortWeight
        {
            get => _sortID;
            set
            {
                _sortID = value;
                NotifyPropertyChanged(nameof(SortWeight));
            }
        }

    }
}
