/*
 * Builds a column with the inherited text header and an icon in each cell, chosen per row.
 * Clicking the header sorts by HeaderKey and flips the direction for the next click. Each cell
 * icon is drawn from the row's icon key and fill key through a converter and fixed in size on
 * Loaded. Mouse-up is reported through ContentMouseUp on ColCreate, which this class never sets
 * and which comes from the base InitHeaderTemplate.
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
    public class PrivotecIconColumn : PrivotecTextHeaderColumn
    {
        public PrivotecIconColumn()
        {
            // Attached to the TextBlock created by the base field initializer. If _headerControl
            // is later replaced, this handler stays on the original instance.
            _headerControl.MouseDown += (sender, e) =>
            {
                // Passes the current direction, then flips it. Starting from true, successive
                // clicks pass true, false, true.
                BaseFunc.Sort(HeaderKey, IsAscendingSort);
                IsAscendingSort = !IsAscendingSort;
            };
        }

        public override void InitCellTempalte(ColumnCreate columnCreate)
        {
            // Sets the header background as a resource reference on whichever TextBlock
            // _headerControl holds when this runs.
            _headerControl.SetResourceReference(TextBlock.BackgroundProperty, HeaderBackgroundKey);
            // 构建正文
            IconColumnCreate iconColumnCreate = columnCreate as IconColumnCreate;
            // iconColumnCreate is null unless columnCreate is an IconColumnCreate, in which case
            // this access throws.
            ColumnHeaderKey = iconColumnCreate.ColumnHeaderKey;
            DataTemplate cellTemplate = new DataTemplate();
            var borderFactory = GetBorder(iconColumnCreate);
            FrameworkElementFactory simpleIconFactory = new FrameworkElementFactory(typeof(PrivotecIconConst));
            Binding iconBind = new Binding(iconColumnCreate.BindName + ".IconKey");
            Binding fillBind = new Binding(iconColumnCreate.BindName + ".IconFillKey");

            // The converter receives values in the order they are added: IconKey first,
            // IconFillKey second.
            MultiBinding multiBind = new MultiBinding() { Converter = new PathKeyBrushKeyToPathConverter(), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
            multiBind.Bindings.Add(iconBind);
            multiBind.Bindings.Add(fillBind);


            simpleIconFactory.SetBinding(PrivotecIconConst.SourceProperty, multiBind);
            simpleIconFactory.SetBinding(PrivotecIconConst.TagProperty, new Binding(iconColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            simpleIconFactory.SetBinding(PrivotecIconConst.VisibilityProperty, new Binding(iconColumnCreate.BindName + ".Security") { Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged, Converter = new SecurityToVisibleConverter() });

            // Handling the tunnelling mouse-down also marks the paired bubbling MouseDown as
            // handled, so ordinary MouseDown handlers on the icon and its ancestors do not run.
            // The click is taken from MouseUp instead.
            simpleIconFactory.AddHandler(Button.PreviewMouseDownEvent, new MouseButtonEventHandler(PrivotecIconOnMouseDown));
            simpleIconFactory.AddHandler(Button.MouseUpEvent, new MouseButtonEventHandler(PrivotecIconOnClick));
            simpleIconFactory.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(PrivotecIconOnLoaded));
            simpleIconFactory.SetValue(Button.FocusableProperty, true);

            borderFactory.AppendChild(simpleIconFactory);

            cellTemplate.VisualTree = borderFactory;
            CellTemplate = cellTemplate;
        }

        /// <summary>
        /// Fixes every loaded icon at 14 by 14 with no stretching, whatever size the template gave
        /// it.
        /// </summary>
        private void PrivotecIconOnLoaded(object sender, RoutedEventArgs e)
        {
            var iconHostOnLoaded = sender as PrivotecIconConst;
            if (iconHostOnLoaded != null)
            {
                iconHostOnLoaded.Stretch = Stretch.None;
                iconHostOnLoaded.Width = 14;
                iconHostOnLoaded.Height = 14;
            }
        }

        /// <summary>
        /// Null-conditional calls make a missing callback, or a ColCreate of another type, a no-op.
        /// </summary>
        private void PrivotecIconOnClick(object sender, MouseButtonEventArgs e)
        {
            (ColCreate as IconColumnCreate)?.ContentMouseUp?.Invoke(sender, e, ColCreate);
        }

        private void PrivotecIconOnMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
