/*
 * Base for every column model: it carries a Security value and the change notification that the
 * derived models raise from their setters, so bound templates refresh.
 */
using Privotec.Core;

namespace PrefabComponent
{
    //不同的Column 连接定义列表的Header和前台显示的模板
    //并充当Model
    public class ColumnModel : System.ComponentModel.INotifyPropertyChanged
    {

        private Security _security;
        public Security Security
        {
            get => _security;
            set
            {
                _security = value;
                NotifyPropertyChanged(nameof(Security));

            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises nothing when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
            => PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }



}
