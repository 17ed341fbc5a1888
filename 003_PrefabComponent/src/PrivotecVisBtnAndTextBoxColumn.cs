/*
 * Builds a column with the inherited text header whose cells hold an icon followed by an editable
 * text box, side by side. The icon image comes from the row's IconKey resource, and pressing it is
 * reported through VisBtnOnClick. The text box shows the row's Text one way and reports each edit
 * through TextBoxOnTextChanged. Both callbacks are read from ColCreate, which this method sets,
 * and Security drives Tag and Visibility of both parts.
 */
using Privotec.UI;
using Privotec.UI.Attach;
using Privotec.UI.Controls;
using PrefabComponent.Util.Tools.Converter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PrefabComponent
{
    public class PrivotecVisBtnAndTextBoxColumn : PrivotecTextHeaderColumn
    {
        public override void InitCellTempalte(ColumnCreate columnCreate)
        {
            _headerControl.SetResourceReference(TextBlock.BackgroundProperty, HeaderBackgroundKey);
            // The cast yields null unless columnCreate is a VisBtnAndTextColumnCreate, and the
            // next line then throws.
            VisBtnAndTextColumnCreate visBtnAndTextColumnCreate = columnCreate as VisBtnAndTextColumnCreate;
            ColumnHeaderKey = visBtnAndTextColumnCreate.ColumnHeaderKey;
            ColCreate = visBtnAndTextColumnCreate;
            DataTemplate cellTemplate = new DataTemplate();

            // 构建单元格模板
            FrameworkElementFactory parentPanelFactory = new FrameworkElementFactory(typeof(StackPanel));
            // Horizontal orientation places the icon to the left of the text box.
            parentPanelFactory.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            FrameworkElementFactory visIconConstFactory = new FrameworkElementFactory(typeof(PrivotecIcon));
            visIconConstFactory.SetBinding(PrivotecIcon.IconGeometryProperty, new Binding(visBtnAndTextColumnCreate.BindName + ".IconKey") { Converter = new ResourceKeyToResourceConverter(), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            visIconConstFactory.SetBinding(PrivotecIcon.TagProperty, new Binding(visBtnAndTextColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            visIconConstFactory.SetBinding(PrivotecIcon.VisibilityProperty, new Binding(visBtnAndTextColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new SecurityToVisibleConverter() });
            // A 7-unit margin on all sides around the 14 by 14 icon makes it take 28 by 28 in
            // layout.
            visIconConstFactory.SetValue(FrameworkElement.MarginProperty, new Thickness(7));
            visIconConstFactory.SetValue(FrameworkElement.HeightProperty, 14d);
            visIconConstFactory.SetValue(FrameworkElement.WidthProperty, 14d);
            visIconConstFactory.SetValue(PrivotecIconElement.StretchProperty, Stretch.None);
            // Listens on MouseDown rather than MouseUp, so the callback fires as soon as the icon
            // is pressed.
            visIconConstFactory.AddHandler(PrivotecIcon.MouseDownEvent, new System.Windows.Input.MouseButtonEventHandler(VisibleBtnOnClick));

            FrameworkElementFactory textBoxFactory = new FrameworkElementFactory(typeof(PrivotecStatisticsTextBox));
            // OneWay means edits are not written back to the row's Text by this binding. The
            // TextChanged handler below is how an edit leaves the cell.
            textBoxFactory.SetBinding(TextBox.TextProperty, new Binding(visBtnAndTextColumnCreate.BindName + ".Text") { Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            textBoxFactory.SetBinding(TextBox.TagProperty, new Binding(visBtnAndTextColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            textBoxFactory.SetBinding(TextBox.VisibilityProperty, new Binding(visBtnAndTextColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new SecurityToVisibleConverter() });
            textBoxFactory.SetValue(PrivotecInfoElement.WidgetSizeProperty, WidgetSize.Normal);
            textBoxFactory.SetValue(TextBox.BackgroundProperty, Brushes.Transparent);
            textBoxFactory.SetValue(TextBox.BorderThicknessProperty, new Thickness(0));
            // The placeholder shows while the box is empty; the box has a fixed width of 311.
            textBoxFactory.SetValue(PrivotecInfoElement.PlaceholderProperty, "请输入");
            textBoxFactory.SetValue(FrameworkElement.WidthProperty, 311d);
            // MaxLength is copied into the template when this runs, so changing the field
            // afterwards does not affect a template already built.
            textBoxFactory.SetValue(TextBox.MaxLengthProperty, MaxLength);
            textBoxFactory.SetValue(PrivotecTextBoxElement.ClearButtonVisibileProperty, Visibility.Visible);
            textBoxFactory.AddHandler(TextBox.TextChangedEvent, new TextChangedEventHandler(TextBoxOnTextChanged));

            parentPanelFactory.AppendChild(visIconConstFactory);
            parentPanelFactory.AppendChild(textBoxFactory);

            cellTemplate.VisualTree = parentPanelFactory;
            CellTemplate = cellTemplate;
        }

        /// <summary>
        /// Read only by InitCellTempalte, so it must be set before that call; the default limit is
        /// 8 characters.
        /// </summary>
        public int MaxLength = 8;

        private void TextBoxOnTextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            (ColCreate as VisBtnAndTextColumnCreate)?.TextBoxOnTextChanged?.Invoke(sender, e, ColCreate);
        }

        /// <summary>
        /// Null-conditional calls make a missing VisBtnOnClick, or a ColCreate of another type, a
        /// no-op.
        /// </summary>
        private void VisibleBtnOnClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            (ColCreate as VisBtnAndTextColumnCreate)?.VisBtnOnClick?.Invoke(sender, e, ColCreate);
        }
    }
}
