/*
 * Describes one data-grid column as a bindable model. It holds a header key, the bound property
 * name, width, font size and widget size, plus slots for callbacks that the grid column or the
 * owner fills in. The base class raises PropertyChanged for FontSize. Subclasses add observable
 * state and handler fields for check, icon and button-with-text columns. Clone copies the
 * descriptive fields from a template onto an existing target.
 */
using Privotec.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PrefabComponent
{
    public class ColumnCreate : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starts at the Normal font key, so a column keeps normal text until FontSize is set.
        /// </summary>
        private string _fontSize = FontKeys.Normal;
        public IGridBaseFunc BaseFunc;
        public string ColumnHeaderKey;

        public string BindName { get; set; }

        public string ColumnName { get; set; }
        public double HeaderWidth { get; set; }
        public Privotec.UI.Attach.WidgetSize WidgetSize { get; set; }
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public string FontSize
        {
            get => _fontSize;
            set
            {
                _fontSize = value;
                NotifyPropertyChanged("FontSize");
            }
        }

        /// <summary>
        /// Writes into the instance the caller already holds rather than creating one. Only these
        /// six descriptive fields are copied; BaseFunc, the border delegates, PropertyChanged
        /// subscribers and any subclass fields keep their values on the target. Assigning FontSize
        /// here notifies the target's listeners.
        /// </summary>
        public static void Clone(ColumnCreate columnTemplateModel, ref ColumnCreate resultColumnTemplateModel)
        {
            resultColumnTemplateModel.ColumnHeaderKey = columnTemplateModel.ColumnHeaderKey;
            resultColumnTemplateModel.ColumnName = columnTemplateModel.ColumnName;
            resultColumnTemplateModel.BindName = columnTemplateModel.BindName;
            resultColumnTemplateModel.HeaderWidth = columnTemplateModel.HeaderWidth;
            resultColumnTemplateModel.FontSize = columnTemplateModel.FontSize;
            resultColumnTemplateModel.WidgetSize = columnTemplateModel.WidgetSize;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PrivotecDataGridColumn assigns these when one of its borders loads. Callers pass the border
        /// to highlight or clear.
        /// </summary>
        public Func<Border, bool> SetBorderCheck;

        public Func<Border, bool> SetBorderUncheck;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            // The null-conditional invoke turns a notification with no subscribers into a no-op.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members
    }

    public class TextColumnCreate : ColumnCreate
    {
    }

    public class CheckColumnCreate : ColumnCreate
    {
        public delegate void MouseButtonHandler(object sender, System.Windows.Input.MouseButtonEventArgs e, ColumnCreate columnCreate);

        public delegate void RoutedMessageHandler(object sender, RoutedEventArgs e, ColumnCreate columnCreate);

        public delegate void TextChangedHandler(object sender, TextChangedEventArgs e, ColumnCreate columnCreate);

        private bool _headerIsCheckd;
        private bool _partialSelect;
        private bool _enabled;

        /// <summary>
        /// Each of the three check-column properties notifies under its own name, so bindings to
        /// the checked, partial and enabled states update independently.
        /// </summary>
        public bool HeaderIsCheckd
        {
            get => _headerIsCheckd;
            set
            {
                _headerIsCheckd = value;
                NotifyPropertyChanged("HeaderIsCheckd");
            }
        }

        public bool Enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                NotifyPropertyChanged("Enabled");
            }
        }
        
        

        public bool PartialSelect
        {
            get => _partialSelect;
            set
            {
                _partialSelect = value;
                NotifyPropertyChanged("PartialSelect");
            }
        }

        /// <summary>
        /// Handlers receive the sender, the routed event args and the column description, so one
        /// handler can tell which column raised the event.
        /// </summary>
        public RoutedMessageHandler HeaderChecked;
        public RoutedMessageHandler ContentChecked;
    }

    public class IconConstColumnCreate : ColumnCreate
    {
        public CheckColumnCreate.MouseButtonHandler ContentMouseUp;
    }

    public class IconColumnCreate : ColumnCreate
    {
        public CheckColumnCreate.MouseButtonHandler ContentMouseUp;
    }

    public class VisBtnAndTextColumnCreate : ColumnCreate
    {
        public CheckColumnCreate.RoutedMessageHandler VisBtnOnClick;
        public CheckColumnCreate.TextChangedHandler TextBoxOnTextChanged;
    }
}
