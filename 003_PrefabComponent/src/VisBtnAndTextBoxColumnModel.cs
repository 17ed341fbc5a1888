/*
 * Model for a column with a button and a text box: only IconKey notifies bindings; Text and
 * IsVisible change silently.
 */
using Privotec;
using System.Windows;

namespace PrefabComponent
{
    public class VisBtnAndTextBoxColumnModel:ColumnModel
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

        public string Text { set; get; }

        public bool IsVisible { set; get; }
    }
}
