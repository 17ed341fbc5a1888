/*
 * Builds a data-grid column whose header and cells are check boxes. The header check box comes
 * from a DataTemplate. Its checked, enabled and half-selected state is bound two-way to the
 * same-named properties of the CheckColumnCreate passed in, and both Checked and Unchecked are
 * reported through that object's HeaderChecked callback. The live header instance is captured in
 * _headerControl on Loaded, and the wrapper properties act on that instance. Each cell check box
 * binds to members of the row item under BindName and reports toggles through ContentChecked on
 * ColCreate. Within this class ColCreate is assigned only in InitHeaderTemplate, so that method
 * must run before any cell is toggled.
 */
using Privotec.UI;
using Privotec.UI.Attach;
using Privotec.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using PrefabComponent.Util.Tools.Converter;
using System.Windows.Controls.Primitives;

namespace PrefabComponent
{
    public class PrivotecCheckBoxColumn : PrivotecDataGridColumn
    {
        /// <summary>
        /// Null until the templated header check box raises Loaded. ColumnHeaderKey and the
        /// HeaderIsCheckd getter tolerate null, but the other accessors and SetHeaderHight need it
        /// set.
        /// </summary>
        private CheckBorderCheckBox _headerControl;

        // 表头文本绑定名称
        public string ColumnHeaderKey
        {
            get
            {
                // Returns the resolved Content as a string, not the resource key. It is null when
                // Content is not a string or the header has not loaded yet.
                return _headerControl?.Content as string;
            }
            set
            {
                // Uses a resource reference, so the header text follows later changes to the
                // resource under that key. It does nothing while _headerControl is null.
                _headerControl?.SetResourceReference(ContentControl.ContentProperty, value);
            }
        }

        public bool? HeaderIsCheckd
        {
            get
            {
                return _headerControl?.IsChecked;
            }
            set
            {
                _headerControl.IsChecked = value;
            }
        }

        /// <summary>
        /// Reads and writes the half-selected mark attached property on the live header check box,
        /// not on checkColumnCreate.
        /// </summary>
        public bool PartialSelect
        {
            get
            {
                return (bool)_headerControl?.GetValue(PrivotecInfoElement.HalfSelectedMarkProperty);
            }
            set
            {
                _headerControl.SetValue(PrivotecInfoElement.HalfSelectedMarkProperty, value);
            }
        }
        public bool Enabled
        {
            get
            {
                return (bool)_headerControl?.GetValue(UIElement.IsEnabledProperty);
            }
            set
            {
                _headerControl.SetValue(UIElement.IsEnabledProperty, value);
            }
        }

        public PrivotecCheckBoxColumn()
        {
        }

        public override void SetHeaderHight(double height)
        {
            _headerControl.Height = height;
        }

        public override void InitHeaderTemplate(ColumnCreate columnCreate, string headerBorderBrush)
        {
            DataTemplate headerTemplate = new DataTemplate();
            // columnCreate must be a CheckColumnCreate; any other type leaves checkColumnCreate
            // null, and the next line throws a NullReferenceException.
            CheckColumnCreate checkColumnCreate = columnCreate as CheckColumnCreate;

            // 构建样式
            ColumnHeaderKey = checkColumnCreate.ColumnHeaderKey;
            // Stored for the header and cell handlers, which read it when an event fires rather
            // than when the template is built.
            ColCreate = columnCreate;

            Style headerStyle = new Style(typeof(DataGridColumnHeader));
            // These style brushes are fetched from Theme.SolidColorBrushes once, at build time.
            // The grid background below is instead a resource reference and follows later resource
            // changes.
            headerStyle.Setters.Add(new Setter(Control.BackgroundProperty, Theme.SolidColorBrushes[HeaderBackgroundKey]));

            headerStyle.Setters.Add(new Setter(Control.BorderBrushProperty, Theme.SolidColorBrushes[headerBorderBrush]));
            // Thickness 0,0,1,0 draws only a 1-pixel right border, which separates this header
            // from the next column.
            headerStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
            HeaderStyle = headerStyle;

            FrameworkElementFactory gridFactory = new FrameworkElementFactory(typeof(Grid));
            // Stretching the grid in both directions lets its background fill the whole header
            // cell behind the check box.
            gridFactory.SetResourceReference(Panel.BackgroundProperty, HeaderBackgroundKey);
            gridFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            gridFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            FrameworkElementFactory checkBoxFactory = new FrameworkElementFactory(typeof(CheckBorderCheckBox));
            // Checked and Unchecked both go to HeaderChecked, so the callback must read the state
            // from the sender. A null IsChecked raises Indeterminate instead and is not forwarded.
            checkBoxFactory.AddHandler(CheckBox.CheckedEvent, new RoutedEventHandler((sender, e) =>
            {
                checkColumnCreate.HeaderChecked?.Invoke(sender,e, ColCreate);
            }
            ));
            checkBoxFactory.AddHandler(CheckBox.UncheckedEvent, new RoutedEventHandler((sender, e) =>
            {
                checkColumnCreate.HeaderChecked?.Invoke(sender,e, ColCreate);
            }
            ));
            checkBoxFactory.AddHandler(CheckBox.LoadedEvent, new RoutedEventHandler((sender, e) =>
            {
                // Captures the instance WPF creates from the template, which the wrapper
                // properties then act on. If the header is re-created, the last instance loaded
                // replaces it.
                _headerControl = sender as CheckBorderCheckBox;
            }));
            checkBoxFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(6, 3, 0, 3));
            // The path is the name of this class's HeaderIsCheckd, but it resolves on
            // checkColumnCreate, so both types must keep that property name. TwoWay with
            // PropertyChanged writes each click back immediately; the same holds for the Enabled
            // and PartialSelect bindings below.
            checkBoxFactory.SetBinding(CheckBox.IsCheckedProperty, new Binding(nameof(HeaderIsCheckd)) {Source= checkColumnCreate, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged});
            checkBoxFactory.SetBinding(CheckBox.IsEnabledProperty, new Binding(nameof(Enabled)) { Source = checkColumnCreate, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            checkBoxFactory.SetBinding(PrivotecInfoElement.HalfSelectedMarkProperty, new Binding(nameof(PartialSelect)) { Source = checkColumnCreate, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // Applies the header key inside the template as well, because the ColumnHeaderKey
            // assignment above has no effect while _headerControl is still null.
            checkBoxFactory.SetResourceReference(CheckBox.ContentProperty, checkColumnCreate.ColumnHeaderKey);

            gridFactory.AppendChild(checkBoxFactory);
            
            headerTemplate.VisualTree = gridFactory;
            
            HeaderTemplate = headerTemplate;
        }

        /// <summary>
        /// Cell check boxes bind to members of the object at BindName on each row item. For
        /// example, a BindName of Select gives the paths Select.IsChecked, Select.Content,
        /// Select.Security and Select.Foreground.
        /// </summary>
        public override void InitCellTempalte(ColumnCreate columnCreate)
        {
            CheckColumnCreate checkColumnCreate = columnCreate as CheckColumnCreate;
            DataTemplate cellTemplate = new DataTemplate();
            FrameworkElementFactory checkBoxFactory = new FrameworkElementFactory(typeof(CheckBorderCheckBox));
            checkBoxFactory.SetBinding(CheckBox.IsCheckedProperty, new Binding(checkColumnCreate.BindName + ".IsChecked") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            checkBoxFactory.SetBinding(PrivotecCheckBox.ContentProperty, new Binding(checkColumnCreate.BindName + ".Content") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // Security feeds Tag directly and, through SecurityToVisibleConverter, Visibility on
            // the next line.
            checkBoxFactory.SetBinding(PrivotecCheckBox.TagProperty, new Binding(checkColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            checkBoxFactory.SetBinding(PrivotecCheckBox.VisibilityProperty, new Binding(checkColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new SecurityToVisibleConverter() });
            // Foreground holds a brush key, which BrushKeyToBrushConverter turns into a brush.
            checkBoxFactory.SetBinding(PrivotecCheckBox.ForegroundProperty, new Binding(checkColumnCreate.BindName + ".Foreground") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new BrushKeyToBrushConverter() });
            // WidgetSize is copied from the column settings once and is the same for every row,
            // not bound per item.
            checkBoxFactory.SetValue(PrivotecInfoElement.WidgetSizeProperty, checkColumnCreate.WidgetSize);
            checkBoxFactory.SetValue(PrivotecCheckBox.MarginProperty, new Thickness(6, 0, 0, 0));
            checkBoxFactory.AddHandler(PrivotecCheckBox.CheckedEvent, new RoutedEventHandler(CheckBox_Checked));
            checkBoxFactory.AddHandler(PrivotecCheckBox.UncheckedEvent, new RoutedEventHandler(CheckBox_Unchecked));
            cellTemplate.VisualTree = checkBoxFactory;
            CellTemplate = cellTemplate;
        }

        /// <summary>
        /// Both cell handlers forward to ContentChecked with the column settings, so the subscriber
        /// tells checked from unchecked by the sender. ColCreate must be a CheckColumnCreate;
        /// otherwise the cast yields null and the member access throws.
        /// </summary>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            (ColCreate as CheckColumnCreate).ContentChecked?.Invoke(sender,e, ColCreate);
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            (ColCreate as CheckColumnCreate).ContentChecked?.Invoke(sender,e, ColCreate);
        }
    }
}
