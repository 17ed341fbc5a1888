/*
 * Draws a list of key/value items as a grid of equal-width columns directly in OnRender, with each
 * key on the left of its cell and its value either right-aligned on the same line or on a second
 * line below. Each render rebuilds three hit-test lists (hover areas, clickable icon areas and
 * tooltip areas) that the mouse handlers then read. Moving the mouse over an item with a feature
 * guid triggers a redraw that shows a feature icon. Pressing on that icon opens a popup whose
 * content comes from GetFeatureContent. Hovering a value that has tooltip text shows that text in
 * a tooltip.
 */
using PrefabComponent.Base;
using PrefabComponent.Business;
using PrefabComponent.Util.Style;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace PrefabComponent.UI
{
    public class AcrossWrap : BasePrefab
    {
        /// <summary>
        /// Icon rectangles drawn in the last render, each paired with its item's FeatureGuid; a
        /// press inside one opens the feature popup.
        /// </summary>
        private readonly List<(Rect, string)> _clickFeatureAreas = new List<(Rect, string)>();
        /// <summary>
        /// Cell areas of items that have a FeatureGuid, used to detect when the mouse moves onto a
        /// different item.
        /// </summary>
        private readonly List<Rect> _featureAreas = new List<Rect>();
        /// <summary>
        /// Drawn bounds of values that carry tooltip text, paired with that text.
        /// </summary>
        private readonly List<(Rect, string)> _toolTips = new List<(Rect, string)>();
        public static readonly DependencyProperty IsVerticalLayoutProperty =
            DependencyProperty.Register("IsVerticalLayout", typeof(bool), typeof(AcrossWrap),
            new PropertyMetadata(false, OnDataChanged));

        public static readonly DependencyProperty TypeSizeProperty =
            DependencyProperty.Register("TypeSize", typeof(TypeSizes), typeof(AcrossWrap),
                new PropertyMetadata(TypeSizes.Medium, OnDataChanged));

        public static readonly DependencyProperty CellMarginProperty =
            DependencyProperty.Register("ItemMargin", typeof(Thickness), typeof(AcrossWrap),
                new PropertyMetadata(new Thickness(4, 0, 4, 0), OnDataChanged));

        public static readonly DependencyProperty PageMarginProperty =
            DependencyProperty.Register("PageMargin", typeof(double), typeof(AcrossWrap),
                new PropertyMetadata(8.0, OnDataChanged));

        public static readonly DependencyProperty SlotMarginProperty =
            DependencyProperty.Register("SlotMargin", typeof(double), typeof(AcrossWrap),
                new PropertyMetadata(8.0, OnDataChanged));

        public static readonly DependencyProperty ColumnWidthProperty =
            DependencyProperty.Register("ColumnWidth", typeof(double), typeof(AcrossWrap),
                new PropertyMetadata(180.0, OnDataChanged));

        public static readonly DependencyProperty FeatureIconKeyProperty =
            DependencyProperty.Register("FeatureIconKey", typeof(string), typeof(AcrossWrap),
                new PropertyMetadata("", OnDataChanged));

        public static readonly DependencyProperty FeatureIconWidthProperty =
            DependencyProperty.Register("FeatureIconWidth", typeof(double), typeof(AcrossWrap),
                new PropertyMetadata(14.0, OnDataChanged));

        public static readonly DependencyProperty FeatureIconHeighProperty =
            DependencyProperty.Register("FeatureIconHeigh", typeof(double), typeof(AcrossWrap),
                new PropertyMetadata(14.0, OnDataChanged));

        /// <summary>
        /// The default int.MaxValue puts no limit on the number of rows.
        /// </summary>
        public static readonly DependencyProperty DisplayLinesProperty =
            DependencyProperty.Register("DisplayLines", typeof(int), typeof(AcrossWrap),
                new PropertyMetadata(int.MaxValue, OnDisplayLinesChanged));

        /// <summary>
        /// Receives the FeatureGuid of the pressed icon and returns the panel shown in the popup; a
        /// null result opens nothing.
        /// </summary>
        public static readonly DependencyProperty GetFeatureContentProperty =
            DependencyProperty.Register("GetFeatureContent", typeof(Func<string, DockPanel>), typeof(AcrossWrap),
                new PropertyMetadata(null, OnDataChanged));

        /// <summary>
        /// The change callback runs only when a new list instance is assigned, so changes made
        /// inside the same list are not redrawn by it.
        /// </summary>
        public static readonly DependencyProperty DataItemsProperty =
            DependencyProperty.Register("DataItems", typeof(List<KeyValueItem>), typeof(AcrossWrap),
                new PropertyMetadata(null, OnDataChanged));

        /// <summary>
        /// Created on the first press on an icon and reused afterwards.
        /// </summary>
        private Popup _featurePopup;
        /// <summary>
        /// Guid of the item whose popup was last requested; OnRender keeps that item's icon visible
        /// while the popup is open.
        /// </summary>
        private string _curFeatureGuid;
        /// <summary>
        /// Item area under the mouse at the last redraw, or default(Rect) when none.
        /// </summary>
        private Rect _lastFeatureArea;
        /// <summary>
        /// Row count last written to Height; -1 before the first render.
        /// </summary>
        private int _lastRow = -1;
        private ToolTip _toolTip;

        public AcrossWrap()
        {
            // Gives the control a transparent background key, so the rectangle OnRender fills with
            // it can still be hit by the mouse.
            Privotec.UI.Controls.UserControlExtension.SetBackgroundKey(this, Privotec.UI.BrushKeys.Transparent);

            DataContextChanged += OnAcrossWrapDataContextChanged;
            PreviewMouseMove += OnPreviewMouseMove;
            MouseMove += OnMouseMove;
            MouseLeave += OnMouseLeave;
            PreviewMouseDown += OnPreviewMouseDown;
            MouseUp += OnMouseUp;
        }

        /// <summary>
        /// Mouse-down sets StaysOpen to true so the press that opens the popup does not close it at
        /// once; after the button is released, StaysOpen goes back to false, so a later click
        /// outside closes it.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_featurePopup?.StaysOpen ?? false)
                _featurePopup.StaysOpen = false;
        }

        /// <summary>
        /// The guid is cleared first, so a press that misses every icon leaves no item marked as
        /// having an open popup.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            _curFeatureGuid = string.Empty;
            var temp = _clickFeatureAreas.FirstOrDefault(item => item.Item1.Contains(Mouse.GetPosition(this)));
            // FirstOrDefault returns the default tuple when no icon area holds the mouse.
            if ((temp == default((Rect Rect, string Name)))) return;
            _curFeatureGuid = temp.Item2;
            var content = GetFeatureContent?.Invoke(_curFeatureGuid);
            if (content == null) return;
            // The popup is centred only once the panel has a measured width, so the offset is set
            // from its Loaded event.
            content.Loaded += OnFeatureContentLoaded;
            if (_featurePopup == null)
            {
                _featurePopup = new Popup { Placement = PlacementMode.Mouse };
                _featurePopup.Closed += OnPopupClosed;
            }
            _featurePopup.Child = content;
            _featurePopup.StaysOpen = true;
            _featurePopup.IsOpen = true;
        }

        /// <summary>
        /// Shifts the popup left by half the panel's width so it is centred on the mouse, then
        /// unhooks itself so later loads of the same panel leave the offset alone.
        /// </summary>
        private void OnFeatureContentLoaded(object sender, RoutedEventArgs e)
        {
            if (_featurePopup?.IsOpen != true) return;
            if (!(sender is DockPanel dp)) return;
            dp.Loaded -= OnFeatureContentLoaded;
            _featurePopup.VerticalOffset = 0;
            _featurePopup.HorizontalOffset = (-1.0 * dp.ActualWidth / 2);
        }

        /// <summary>
        /// Redraws so the icon of the item whose popup just closed disappears if the mouse is no
        /// longer over it.
        /// </summary>
        private void OnPopupClosed(object sender, EventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Clears the hovered area so the next render hides any hover-only icon; it redraws only if
        /// an area was set.
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (_lastFeatureArea != default(Rect))
            {
                _lastFeatureArea = default(Rect);
                InvalidateVisual();
            }
        }

        /// <summary>
        /// The tooltip is created once and set as this control's ToolTip; after that it is opened
        /// or hidden on each move, depending on whether the mouse is over a value that has tooltip
        /// text.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (_toolTip == null)
            {
                _toolTip = new ToolTip() { Placement = PlacementMode.Mouse };
                ToolTip = _toolTip;
            }

            var strToolTips = ToolTipsContent(e.GetPosition(this));
            _toolTip.Content = strToolTips;
            if (string.IsNullOrEmpty(strToolTips))
            {
                _toolTip.IsOpen = false;
                _toolTip.Visibility = Visibility.Hidden;
            }
            else
            {
                _toolTip.IsOpen = true;
                _toolTip.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Redraws only when the mouse enters a different item area or leaves all of them, so
        /// moving within one cell does not trigger a render.
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            var mousePoint = e.GetPosition(this);
            if (_lastFeatureArea.Contains(mousePoint)) return;
            var temp = _featureAreas.FirstOrDefault(item => item.Contains(mousePoint));
            if (_lastFeatureArea != temp)
            {
                _lastFeatureArea = temp;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Returns null when no tooltip area holds the point, because the default tuple's string
        /// part is null.
        /// </summary>
        public string ToolTipsContent(Point p)
        {
            return _toolTips.FirstOrDefault(item => item.Item1.Contains(p)).Item2;
        }

        /// <summary>
        /// Only an AcrossViewModel context is bound; DataItems binds to its KeyValueItems property,
        /// and the other properties bind to members with matching names.
        /// </summary>
        private void OnAcrossWrapDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(DataContext is AcrossViewModel vm)) return;
            SetBinding(TypeSizeProperty, "TypeSize", vm, BindingMode.Default);
            SetBinding(IsVerticalLayoutProperty, "IsVerticalLayout", vm, BindingMode.Default);
            SetBinding(CellMarginProperty, "CellMargin", vm, BindingMode.Default);
            SetBinding(PageMarginProperty, "PageMargin", vm, BindingMode.Default);
            SetBinding(SlotMarginProperty, "SlotMargin", vm, BindingMode.Default);
            SetBinding(ColumnWidthProperty, "ColumnWidth", vm, BindingMode.Default);
            SetBinding(DataItemsProperty, "KeyValueItems", vm, BindingMode.Default);
            SetBinding(GetFeatureContentProperty, "GetFeatureContent", vm, BindingMode.Default);
            SetBinding(FeatureIconKeyProperty, "FeatureIconKey", vm, BindingMode.Default);
            SetBinding(FeatureIconWidthProperty, "FeatureIconWidth", vm, BindingMode.Default);
            SetBinding(FeatureIconHeighProperty, "FeatureIconHeigh", vm, BindingMode.Default);
            SetBinding(DisplayLinesProperty, "DisplayLines", vm, BindingMode.Default);
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AcrossWrap aw) aw.InvalidateVisual();
        }

        private static void OnDisplayLinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is AcrossWrap aw) aw.InvalidateVisual();
        }

        public bool IsVerticalLayout
        {
            get { return (bool)GetValue(IsVerticalLayoutProperty); }
            set { SetValue(IsVerticalLayoutProperty, value); }
        }

        public TypeSizes TypeSize
        {
            get { return (TypeSizes)GetValue(TypeSizeProperty); }
            set { SetValue(TypeSizeProperty, value); }
        }

        /// <summary>
        /// Small maps to 12, Medium to 14 and Large to 16; any other value falls back to 14.
        /// </summary>
        private int FontSize()
        {
            switch (TypeSize)
            {
                case TypeSizes.Small: return 12;
                case TypeSizes.Medium: return 14;
                case TypeSizes.Large: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// Row height last written into Height, compared in OnRender to detect a font size or
        /// layout change.
        /// </summary>
        private double _lastRowHeight;
        /// <summary>
        /// Measures sample text at the current font size and rounds the height up; vertical layout
        /// doubles it so the value can sit on a second line under the key.
        /// </summary>
        public double RowHeight()
        {
            return Math.Ceiling(Privotec.UI.Theme.Fonts.MakeFormattedText("国国", Brushes.White, FontSize()).Height)
                * (IsVerticalLayout ? 2 : 1);
        }

        public Thickness CellMargin
        {
            get { return (Thickness)GetValue(CellMarginProperty); }
            set { SetValue(CellMarginProperty, value); }
        }

        public double PageMargin
        {
            get { return (double)GetValue(PageMarginProperty); }
            set { SetValue(PageMarginProperty, value); }
        }

        public double SlotMargin
        {
            get { return (double)GetValue(SlotMarginProperty); }
            set { SetValue(SlotMarginProperty, value); }
        }

        public double ColumnWidth
        {
            get { return (double)GetValue(ColumnWidthProperty); }
            set { SetValue(ColumnWidthProperty, value); }
        }

        public string FeatureIconKey
        {
            get { return (string)GetValue(FeatureIconKeyProperty); }
            set { SetValue(FeatureIconKeyProperty, value); }
        }

        public double FeatureIconWidth
        {
            get { return (double)GetValue(FeatureIconWidthProperty); }
            set { SetValue(FeatureIconWidthProperty, value); }
        }

        public double FeatureIconHeigh
        {
            get { return (double)GetValue(FeatureIconHeighProperty); }
            set { SetValue(FeatureIconHeighProperty, value); }
        }

        public int DisplayLines
        {
            get { return (int)GetValue(DisplayLinesProperty); }
            set { SetValue(DisplayLinesProperty, value); }
        }        

        public Func<string, DockPanel> GetFeatureContent
        {
            get { return (Func<string, DockPanel>)GetValue(GetFeatureContentProperty); }
            set { SetValue(GetFeatureContentProperty, value); }
        }

        public List<KeyValueItem> DataItems
        {
            get { return (List<KeyValueItem>)GetValue(DataItemsProperty); }
            set { SetValue(DataItemsProperty, value); }
        }

        /// <summary>
        /// Last finite size offered to MeasureOverride; it stays (0,0) until the first finite size
        /// arrives.
        /// </summary>
        private Size _oldSize;
        /// <summary>
        /// Takes all the space offered; when a dimension is unbounded, as inside a ScrollViewer, it
        /// reports the last finite size instead of an infinite one.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (double.IsInfinity(availableSize.Width) || double.IsInfinity(availableSize.Height))
            {
                return _oldSize;
            }
            _oldSize = availableSize;
            return availableSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return base.ArrangeOverride(finalSize);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Fills the whole control so empty parts of it also receive mouse events.
            drawingContext.DrawRectangle(Background, null, new Rect(0, 0, ActualWidth, ActualHeight));
            // The hit-test lists are rebuilt from scratch every render, so they only hold what was
            // drawn in the latest pass.
            _featureAreas.Clear();
            _clickFeatureAreas.Clear();
            _toolTips.Clear();
            // When the width leaves no room inside the page margins, nothing is drawn and the
            // empty lists disable hover, click and tooltips.
            if (ActualWidth <= 2 * PageMargin) return;

            // The column count is rounded up, so columns end up no wider than ColumnWidth; for
            // example, width 400 with both margins 8 and ColumnWidth 180 gives ceil(392/188) = 3
            // columns, each (400 - 16 - 16)/3 ≈ 122.67 wide.
            var column = (int)Math.Ceiling((ActualWidth - 2 * PageMargin + SlotMargin) / (ColumnWidth + SlotMargin));
            var columnWidth = (ActualWidth - 2 * PageMargin - (column - 1) * SlotMargin) / column;

            var itemCount = DataItems?.Count ?? 0;
            // DisplayLines caps the number of rows used for the height, and the loop below draws
            // only the items that fit within the cap.
            var curRow = Math.Min((int)Math.Ceiling((double)itemCount / column), DisplayLines);
            var rowHalf = RowHeight();
            // Height is set only when the row count or row height changes, because writing Height
            // starts a new layout pass and renders again; an empty list leaves the previous height
            // in place.
            if (((curRow > 0) && _lastRow != curRow) || (rowHalf != _lastRowHeight))
            {
                _lastRow = curRow;
                _lastRowHeight = rowHalf;
                Height = curRow * rowHalf;
            }
            // Sized once and moved for each item so the icon sits right after the key text,
            // vertically centred on it.
            var callIconRect = new Rect(0, 0, FeatureIconWidth, FeatureIconHeigh);
            // With 10 items, 3 columns and DisplayLines 2, rows become min(4, 2) = 2 and only
            // items 0 to 5 are drawn.
            for (var i = 0; i < Math.Min(itemCount, curRow * column); ++i)
            {
                // Items fill rows left to right; with 3 columns, item 4 is in column 1 of row 1,
                // so x = 122.67 + 8 + 8 and y = one row height.
                var x = (i % column) * (columnWidth + SlotMargin) + PageMargin;
                var y = (i / column) * rowHalf;
                // A key is drawn only when it has both text and a brush key; its text is first
                // passed through the current language lookup.
                if (!string.IsNullOrEmpty(DataItems[i].ItemKey) && !string.IsNullOrEmpty(DataItems[i].KeyBrushKey))
                {
                    var key = new FormattedText(Privotec.UI.Theme.Languages.GetCurrentLanguageText(DataItems[i].ItemKey, true, false), CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(UIStyleHelper.TitleBarFontName), FontSize(),
                                   Privotec.UI.Theme.Brushes[DataItems[i].KeyBrushKey], VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    callIconRect.X = x + key.Width + CellMargin.Left;
                    callIconRect.Y = y + key.Height / 2 - FeatureIconHeigh / 2;
                    drawingContext.DrawText(key, new Point(x + CellMargin.Left, y));
                }

                if (!string.IsNullOrEmpty(DataItems[i].FeatureGuid))
                {
                    // The cell inside its left and right margins, inset by one pixel at top and
                    // bottom; the mouse inside it counts as hovering the item.
                    var itemArea = new Rect(x + CellMargin.Left, y + 1, columnWidth - CellMargin.Left - CellMargin.Right, rowHalf - 2);

                    var mousePoint = Mouse.GetPosition(this);

                    if (!string.IsNullOrEmpty(FeatureIconKey))
                    {
                        // The icon is drawn, and made clickable, only while the mouse is over the
                        // cell or while this item's popup is open.
                        if (itemArea.Contains(mousePoint) || ((_featurePopup?.IsOpen ?? false) && _curFeatureGuid == DataItems[i].FeatureGuid))
                        {
                            var iconDrawing = Privotec.UI.Theme.Drawings[FeatureIconKey];
                            drawingContext.DrawImage(iconDrawing, callIconRect);
                            _clickFeatureAreas.Add((callIconRect, DataItems[i].FeatureGuid));
                        }
                    }
                    _featureAreas.Add(itemArea);
                }

                // A value is drawn only when it has both text and a brush key, and it is drawn
                // without a language lookup.
                if (!string.IsNullOrEmpty(DataItems[i].ItemValue) && !string.IsNullOrEmpty(DataItems[i].ValueBrushKey))
                {
                    var value = new FormattedText(DataItems[i].ItemValue, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(UIStyleHelper.TitleBarFontName), FontSize(),
                                        Privotec.UI.Theme.Brushes[DataItems[i].ValueBrushKey], VisualTreeHelper.GetDpi(this).PixelsPerDip);
                    // Vertical layout moves the value to the lower half of the doubled row at the
                    // key's indent; otherwise it is right-aligned inside the column's right
                    // margin.
                    if (IsVerticalLayout)
                    {
                        x += CellMargin.Left;
                        y += rowHalf / 2;
                    }
                    else
                    {
                        x = x + columnWidth - value.Width - CellMargin.Right;
                    }
                    if (DataItems[i].IsUnerline)
                    {
                        Privotec.UI.Theme.Fonts.SetTextDecorations(value);
                    }
                    drawingContext.DrawText(value, new Point(x, y));
                    if (!string.IsNullOrEmpty(DataItems[i].Tooltips))
                    {
                        // The tooltip area is the value's drawn bounds, so the tooltip appears
                        // only over the value text and not over the key or the gap.
                        _toolTips.Add((new Rect(x, y, value.Width, value.Height), DataItems[i].Tooltips));
                    }
                }
            }
        }
    }
}
