/*
 * Serves as the base for columns whose header is a TextBlock showing resource text. A TextBlock
 * created at construction acts as Header until InitHeaderTemplate installs a templated TextBlock.
 * That TextBlock's Loaded handler replaces _headerControl, so later calls to ColumnHeaderKey,
 * SetHeaderHight and the subclasses' background setting reach the live one. InitHeaderTemplate
 * also assigns ColCreate, which subclass handlers read.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace PrefabComponent
{
    public class PrivotecTextHeaderColumn : PrivotecDataGridColumn
    {
        // 表头文本绑定名称
        public string ColumnHeaderKey
        {
            get
            {
                // Returns the resolved text, not the resource key that was set.
                return _headerControl.Text;
            }
            set
            {
                // Sets a resource reference, so the text follows the resource under that key.
                _headerControl.SetResourceReference(TextBlock.TextProperty, value);
            }
        }

        /// <summary>
        /// Initialised inline, so it is non-null from construction onward, including in subclass
        /// constructors.
        /// </summary>
        public TextBlock _headerControl = new TextBlock() { Margin = new Thickness(3, 0, 0, 0) };

        public PrivotecTextHeaderColumn()
        {
            // 设置表头控件
            Header = _headerControl;
            // Applies the font through the Smaller font key rather than a fixed size.
            _headerControl.SetFontSizeKey(FontKeys.Smaller);
        }

        public override void SetHeaderHight(double height)
        {
            _headerControl.Height = height;
        }

        public override void InitHeaderTemplate(ColumnCreate columnCreate, string headerBorderBrush)
        {
            DataTemplate headerTemplate = new DataTemplate();

            // 构建样式
            ColumnHeaderKey = columnCreate.ColumnHeaderKey;
            // Subclass cell handlers that do not set ColCreate themselves depend on this
            // assignment.
            ColCreate = columnCreate;

            Style headerStyle = new Style(typeof(DataGridColumnHeader));
            // Brushes are fetched once at build time. Thickness 0,0,1,0 gives only a 1-pixel right
            // border as the column separator.
            headerStyle.Setters.Add(new Setter(Control.BackgroundProperty, Theme.SolidColorBrushes[HeaderBackgroundKey]));
            headerStyle.Setters.Add(new Setter(Control.BorderBrushProperty, Theme.SolidColorBrushes[headerBorderBrush]));
            headerStyle.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0, 0, 1, 0)));
            HeaderStyle = headerStyle;

            FrameworkElementFactory textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.AddHandler(Button.LoadedEvent, new RoutedEventHandler(delegate (object sender, RoutedEventArgs e)
            {
                // Replaces the construction-time TextBlock with the templated one. Handlers
                // attached to the first instance stay on it.
                _headerControl = sender as TextBlock;
            }));
            textBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(6, 0, 0, 0));
            textBlockFactory.SetResourceReference(TextBlock.FontSizeProperty, FontKeys.Smaller);
            textBlockFactory.SetResourceReference(TextBlock.TextProperty, columnCreate.ColumnHeaderKey);

            headerTemplate.VisualTree = textBlockFactory;
            HeaderTemplate = headerTemplate;
        }
    }
}
