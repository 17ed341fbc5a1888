/*
 * Builds a column with the inherited text header and a resource-based icon in each cell. The row's
 * ResourceKey is turned into the icon source by a converter, and Security drives the icon's Tag
 * and Visibility. Mouse-up is reported through ContentMouseUp on ColCreate, which the base
 * InitHeaderTemplate assigns. Unlike the icon column, the header has no sort handler, and each
 * icon is sized 10.3 by 16 when it loads.
 */
using Privotec.UI;
using Privotec.UI.Attach;
using Privotec.UI.Controls;
using PrefabComponent.Util.Tools.Converter;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace PrefabComponent
{
    public class PrivotecIconConstColumn : PrivotecTextHeaderColumn
    {
        public override void InitCellTempalte(ColumnCreate columnCreate)
        {
            // Sets the header background as a resource reference on the TextBlock _headerControl
            // holds at this point.
            _headerControl.SetResourceReference(TextBlock.BackgroundProperty, HeaderBackgroundKey);
            // 构建正文
            IconConstColumnCreate iconColumnCreate = columnCreate as IconConstColumnCreate;
            // iconColumnCreate is null unless columnCreate is an IconConstColumnCreate, in which
            // case this access throws. ColCreate is not assigned in this method.
            ColumnHeaderKey = iconColumnCreate.ColumnHeaderKey;
            DataTemplate cellTemplate = new DataTemplate();
            var borderFactory = GetBorder(iconColumnCreate);
            FrameworkElementFactory simpleIconFactory = new FrameworkElementFactory(typeof(PrivotecIconConst));
            // ResourceKey names a resource, which ResourceKeyToResourceConverter resolves into the
            // icon source.
            simpleIconFactory.SetBinding(PrivotecIconConst.SourceProperty, new Binding(iconColumnCreate.BindName + ".ResourceKey") { Converter = new ResourceKeyToResourceConverter(), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            simpleIconFactory.SetBinding(PrivotecIconConst.TagProperty, new Binding(iconColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            simpleIconFactory.SetBinding(PrivotecIconConst.VisibilityProperty, new Binding(iconColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new SecurityToVisibleConverter() });

            // Stretch is set here and again in the Loaded handler, which also overrides the size.
            simpleIconFactory.SetValue(PrivotecIconElement.StretchProperty, Stretch.None);
            // Handling the preview mouse-down keeps ordinary MouseDown handlers on the icon and
            // its ancestors from running. The click comes from MouseUp.
            simpleIconFactory.AddHandler(Button.PreviewMouseDownEvent, new MouseButtonEventHandler(PrivotecIconOnMouseDown));
            simpleIconFactory.AddHandler(Button.MouseUpEvent, new MouseButtonEventHandler(PrivotecIconConstOnClick));
            simpleIconFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(PrivotecIconOnLoaded));
            simpleIconFactory.SetValue(Button.FocusableProperty, true);

            borderFactory.AppendChild(simpleIconFactory);

            cellTemplate.VisualTree = borderFactory;
            CellTemplate = cellTemplate;
        }

        private void PrivotecIconConstOnClick(object sender, MouseButtonEventArgs e)
        {
            (ColCreate as IconConstColumnCreate)?.ContentMouseUp?.Invoke(sender, e, ColCreate);
        }

        private void PrivotecIconOnMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs after the template values are applied, so these size settings (Normal_Plus, no
        /// stretch, 10.3 wide by 16 high) win over them.
        /// </summary>
        private void PrivotecIconOnLoaded(object sender, RoutedEventArgs e)
        {
            var iconHostOnLoaded = sender as PrivotecIconConst;
            if (iconHostOnLoaded != null)
            {
                iconHostOnLoaded.SizePattern = IconSizePattern.Normal_Plus;
                iconHostOnLoaded.Stretch = Stretch.None;
                iconHostOnLoaded.Width = 10.3;
                iconHostOnLoaded.Height = 16;
            }
        }
    }
}
