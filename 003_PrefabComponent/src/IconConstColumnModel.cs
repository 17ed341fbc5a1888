/*
 * Model for a column that shows a fixed icon: ResourceKey names the icon resource and SortWeight
 * gives a number to order by, both notifying bindings on every set.
 */
using Privotec.Core;
using Privotec.UI;
using PrefabComponent.Resource;

namespace PrefabComponent
{
    //IconConstColumn：主要需要固定icon图标的Column。
    public class IconConstColumnModel : ColumnModel
    {

        /// <summary>
        /// The field is named _iconKey but backs ResourceKey.
        /// </summary>
        private string _iconKey;
        public string ResourceKey
        {
            get => _iconKey;
            set
            {
                _iconKey = value;
                NotifyPropertyChanged(nameof(ResourceKey));
            }
        }

        private int _sortWeight;
        public int SortWeight
        {
            get => _sortWeight;
            set
            {
                _sortWeight = value;
                NotifyPropertyChanged(nameof(SortWeight));
            }
        }
    }

}
