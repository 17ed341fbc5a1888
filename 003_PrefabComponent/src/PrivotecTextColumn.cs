/*
 * Builds a column with the inherited text header whose cells are a TextBlock showing a formatted
 * field value. Text and Foreground are each computed by a multi-binding over the row's object at
 * BindName. Both multi-bindings use Security, FieldID and FieldToValue; they differ in the third
 * value, FieldValueFormat for the text and SchemeColorFormat for the color. Unlike the icon
 * columns, this method assigns ColCreate itself.
 */
using PrefabComponent.Util.Tools.Converter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace PrefabComponent
{
    public class PrivotecTextColumn : PrivotecTextHeaderColumn
    {
        public override void InitCellTempalte(ColumnCreate columnCreate)
        {
            _headerControl.SetResourceReference(TextBlock.BackgroundProperty, HeaderBackgroundKey);
            // Uses columnCreate before the cast, so the header key is applied for any
            // ColumnCreate. The cast only matters from the bindings onward.
            ColumnHeaderKey = columnCreate.ColumnHeaderKey;
            ColCreate = columnCreate;

            // textColumnCreate is null for any other ColumnCreate type, and the first binding
            // below then throws.
            TextColumnCreate textColumnCreate = columnCreate as TextColumnCreate;

            // 表格单元格模板构建
            DataTemplate cellTemplate = new DataTemplate();
            FrameworkElementFactory cellTexBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            cellTexBlockFactory.SetBinding(TextBlock.TagProperty, new Binding(textColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            cellTexBlockFactory.SetBinding(TextBlock.VisibilityProperty, new Binding(textColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new SecurityToVisibleConverter() });
            // textColumnCreate.FontSize is used as a resource key, not as a size value.
            cellTexBlockFactory.SetResourceReference(TextBlock.FontSizeProperty, textColumnCreate.FontSize);
            cellTexBlockFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            cellTexBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(6, 0, 0, 0));

            // These Binding objects are shared by both multi-bindings below.
            var securityBinding = new Binding() { Path = new PropertyPath(textColumnCreate.BindName + ".Security") };
            var fieldIdBinding = new Binding() { Path = new PropertyPath(textColumnCreate.BindName + ".FieldID") };
            var fieldValueBinding = new Binding() { Path = new PropertyPath(textColumnCreate.BindName + ".FieldValueFormat") };
            var formatColorBinding = new Binding() { Path = new PropertyPath(textColumnCreate.BindName + ".SchemeColorFormat") };
            var fieldColorsBinding = new Binding() { Path = new PropertyPath(textColumnCreate.BindName + ".FieldToValue") };
            // TextConverter receives values by position: Security, FieldID, FieldValueFormat,
            // FieldToValue. Reordering the Add calls changes what each index means.
            MultiBinding textBlockTextMultiBinding = new MultiBinding() { Converter = new TextConverter(), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            textBlockTextMultiBinding.Bindings.Add(securityBinding);
            textBlockTextMultiBinding.Bindings.Add(fieldIdBinding);
            textBlockTextMultiBinding.Bindings.Add(fieldValueBinding);
            textBlockTextMultiBinding.Bindings.Add(fieldColorsBinding);
            cellTexBlockFactory.SetBinding(TextBlock.TextProperty, textBlockTextMultiBinding);

            // Same positions as the text binding, except SchemeColorFormat takes the third slot in
            // place of FieldValueFormat.
            MultiBinding textBlockForegroundMultiBinding = new MultiBinding() { Converter = new BrushConverter(), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            textBlockForegroundMultiBinding.Bindings.Add(securityBinding);
            textBlockForegroundMultiBinding.Bindings.Add(fieldIdBinding);
            textBlockForegroundMultiBinding.Bindings.Add(formatColorBinding);
            textBlockForegroundMultiBinding.Bindings.Add(fieldColorsBinding);
            cellTexBlockFactory.SetBinding(TextBlock.ForegroundProperty, textBlockForegroundMultiBinding);

            cellTemplate.VisualTree = cellTexBlockFactory;
            CellTemplate = cellTemplate;
        }
    }
}
