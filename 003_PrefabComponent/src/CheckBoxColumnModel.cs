/*
 * Holds a checkbox column's state: IsChecked and Foreground notify bindings through the base model
 * when set, while Content is a plain object that raises no notification.
 */
using Privotec.Core;
using Privotec.UI;
using PrefabComponent.Resource;

namespace PrefabComponent
{
    public class CheckBoxColumnModel : ColumnModel
    {

        public object Content { set; get; }

        public string Foreground
        {
            get => _foreground;
            set
            {

                // Null is ignored, so Foreground keeps its last key, which starts as BrushKeys.C2.
                if (value != null)
                {
                    _foreground = value;
                    NotifyPropertyChanged(nameof(Foreground));
                }
            }
        }

        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        private string _foreground = BrushKeys.C2;
    }
}
