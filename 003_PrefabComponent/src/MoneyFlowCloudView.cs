/*
 * Renders two side-by-side word clouds: inflow items in the left column and outflow items in the
 * right, both taken from a MoneyFlowCloudViewModel supplied through DataContext. Each column packs
 * its words along a spiral inside a fixed 1000x600 stage, then fits and centers the stage in its
 * viewport with a scale-then-translate transform. The wheel zooms about the cursor, a left drag
 * pans and a right click resets. Zooming can change which items show a detail line, and that
 * forces a repack. Clicks wait on a timer so that a double click can cancel them, and all hover
 * tooltips live in one shared layer above both columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using Privotec.Context;
using PrefabComponent.Base;
using PrefabComponent.Util;


namespace PrefabComponent
{
    public class MoneyFlowCloudView : BasePrefab
    {
        private const double DOUBLECLICK_MS = 500;
        /// <summary>
        /// Virtual stage size. Every packing coordinate is in this space, and the column transform
        /// maps stage point p to p * TotalScale + pan in viewport pixels.
        /// </summary>
        private const double VW = 1000;
        private const double VH = 600;
        /// <summary>
        /// An item's detail line is reserved once BaseFont * RefScale * UserScale reaches this
        /// value. WeightForFont also uses it as the bold cutoff.
        /// </summary>
        private const double SHOW_THRESHOLD = 55;
        /// <summary>
        /// Margin that packed boxes must keep from the stage edges. It also offsets each word
        /// element inside its box.
        /// </summary>
        private const double PAD = 5.0;
        /// <summary>
        /// Fraction of the viewport that fitted content fills, leaving a small border.
        /// </summary>
        private const double FIT_FILL = 0.95;
        /// <summary>
        /// Pointer travel in viewport pixels, compared squared (25), beyond which a left press
        /// counts as a drag instead of a click.
        /// </summary>
        private const double DRAG_THRESHOLD = 5.0;

        /// <summary>
        /// Plain colors captured from the theme by RefreshThemeResources. Word brushes built from
        /// them keep their color until the cloud is rebuilt. A lookup that fails yields
        /// Transparent.
        /// </summary>
        private System.Windows.Media.Color _gray6, _red3, _red4, _red5, _red6,
            _green3, _green4, _green5, _green6, _yellow6, _purple6, _cyan6, _leftAccent, _rightAccent, _detailFg;
        /// <summary>
        /// Null when reading the theme font throws. Some assignments check for null first.
        /// </summary>
        private FontFamily _wordFont;

        private MoneyFlowCloudViewModel _viewModel;
        /// <summary>
        /// Per-column state and visuals, created once in the constructor.
        /// </summary>
        private readonly CloudColumn _left, _right;
        private readonly TextBlock _emptyText;
        private Line _divider;
        /// <summary>
        /// Canvas spanning all three grid columns that hosts both columns' tooltip overlays.
        /// Tooltips can therefore extend past a column's clipped viewport, and because the canvas
        /// is not hit-testable it never takes the mouse.
        /// </summary>
        private readonly Canvas _tooltipLayer;

        #region PCOR

        /// <summary>
        /// Resolved on every access and may be null, so callers use the null-conditional call.
        /// </summary>
        protected static Privotec.Context.ILogger PrefabLogger => Util.PrivotecContextHelper.PrivotecContext?.GetInterface<Privotec.Context.ILogger>();

        #endregion

        public MoneyFlowCloudView()
        {
            _emptyText = new TextBlock();
            // Must exist before BuildColumn runs, because BuildColumn adds each column's overlay
            // to this layer.
            _tooltipLayer = new Canvas { IsHitTestVisible = false };

            // Runs before the columns are built because the bottom bars read _wordFont and
            // BuildColumn receives the accent colors.
            RefreshThemeResources();

            Grid rootGrid = new Grid();
            // Star, Auto and Star widths: the two columns split the remaining width equally, with
            // the divider between them.
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            _left = BuildColumn(_leftAccent, isInflow: true);
            _right = BuildColumn(_rightAccent, isInflow: false);
            Grid.SetColumn(_left.Root, 0);
            Grid.SetColumn(_right.Root, 2);

            // A segment from (0,0) to (0,1) with Stretch.Fill stretches to the full row height
            // minus the vertical margins, giving a one-pixel vertical rule.
            _divider = new Line
            {
                StrokeThickness = 1,
                Stretch = Stretch.Fill,
                X1 = 0,
                Y1 = 0,
                X2 = 0,
                Y2 = 1,
                VerticalAlignment = VerticalAlignment.Stretch,
                Margin = new Thickness(0, 8, 0, 8)
            };
            // A resource reference, so the divider follows theme changes without code.
            _divider.SetResourceReference(Shape.StrokeProperty, Privotec.UI.BrushKeys.L1);
            Grid.SetColumn(_divider, 1);

            rootGrid.Children.Add(_left.Root);
            rootGrid.Children.Add(_divider);
            rootGrid.Children.Add(_right.Root);

            _emptyText.TextAlignment = TextAlignment.Center;
            _emptyText.HorizontalAlignment = HorizontalAlignment.Center;
            _emptyText.VerticalAlignment = VerticalAlignment.Center;
            if (_wordFont != null)
            {
                _emptyText.FontFamily = _wordFont;
            }
            _emptyText.FontSize = 14;
            _emptyText.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.C3);
            _emptyText.Text = "暂无资金流向数据（交易时段自动刷新）";
            _emptyText.Visibility = Visibility.Collapsed;
            // Spans every column and is shown instead of the columns when RenderCloud finds no
            // items.
            Grid.SetColumnSpan(_emptyText, 3);
            rootGrid.Children.Add(_emptyText);

            Grid.SetColumn(_tooltipLayer, 0);
            Grid.SetColumnSpan(_tooltipLayer, 3);
            // Keeps tooltips above everything else in the grid.
            Panel.SetZIndex(_tooltipLayer, int.MaxValue);
            rootGrid.Children.Add(_tooltipLayer);

            rootGrid.SetResourceReference(Control.BackgroundProperty, Privotec.UI.BrushKeys.F2);
            Content = rootGrid;

            SizeChanged += OnSizeChanged;
            IsVisibleChanged += OnIsVisibleChanged;
        }

        /// <summary>
        /// Re-reads every theme color and the default font into fields. Word visuals already drawn
        /// keep their old brushes until they are repacked.
        /// </summary>
        private void RefreshThemeResources()
        {
            _gray6 = BrushColor(Privotec.UI.BrushKeys.Gray6);
            _red3 = BrushColor(Privotec.UI.BrushKeys.Red3);
            _red4 = BrushColor(Privotec.UI.BrushKeys.Red4);
            _red5 = BrushColor(Privotec.UI.BrushKeys.Red5);
            _red6 = BrushColor(Privotec.UI.BrushKeys.Red6);
            _green3 = BrushColor(Privotec.UI.BrushKeys.Green3);
            _green4 = BrushColor(Privotec.UI.BrushKeys.Green4);
            _green5 = BrushColor(Privotec.UI.BrushKeys.Green5);
            _green6 = BrushColor(Privotec.UI.BrushKeys.Green6);
            _yellow6 = BrushColor(Privotec.UI.BrushKeys.Yellow6);
            _purple6 = BrushColor(Privotec.UI.BrushKeys.Purple6);
            _cyan6 = BrushColor(Privotec.UI.BrushKeys.Cyan6);
            _leftAccent = BrushColor(Privotec.UI.BrushKeys.DataRise);
            _rightAccent = BrushColor(Privotec.UI.BrushKeys.DataFall);
            _detailFg = BrushColor(Privotec.UI.BrushKeys.Gold8);
            try
            {
                _wordFont = Privotec.UI.Theme.DefaultFontFamily;
            }
            catch
            {
                _wordFont = null;
            }
        }

        /// <summary>
        /// Returns the color of a SolidColorBrush theme entry. A brush of another type yields
        /// Transparent, and an exception is also logged before returning Transparent.
        /// </summary>
        private static System.Windows.Media.Color BrushColor(string key)
        {
            try
            {
                if (Privotec.UI.Theme.Brushes[key] is SolidColorBrush scb)
                {
                    return scb.Color;
                }
            }
            catch (Exception ex)
            {
                PrefabLogger?.Info($"[MFC] Theme.Brushes[{key}] failed: {ex.Message}");
            }
            return Colors.Transparent;
        }

        private static Brush ResolveBrush(string key)
        {
            try
            {
                if (Privotec.UI.Theme.Brushes[key] is Brush b)
                {
                    return b;
                }
            }
            catch (Exception ex)
            {
                PrefabLogger?.Info($"[MFC] Theme.Brushes[{key}] failed: {ex.Message}");
            }
            return Brushes.Transparent;
        }

        /// <summary>
        /// The order matters here. Colors are refreshed first, then resource-bound static visuals
        /// are re-bound, and finally RenderCloud rebuilds the words, whose foregrounds are fixed
        /// brushes made from the old colors.
        /// </summary>
        public override void HandleThemeColorChanged()
        {
            base.HandleThemeColorChanged();
            RefreshThemeResources();
            ApplyThemeToStaticVisuals();
            RenderCloud();
        }

        /// <summary>
        /// Re-applies resource references and the font to visuals that persist across renders: the
        /// empty message and both bottom bars.
        /// </summary>
        private void ApplyThemeToStaticVisuals()
        {
            _emptyText.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.C3);
            if (_wordFont != null)
            {
                _emptyText.FontFamily = _wordFont;
            }
            ApplyBottomBarTheme();
        }

        #region 列构建

        /// <summary>
        /// Builds one column as a grid with the zoomable viewport above and the bottom bar below.
        /// The viewport is a clipping Border with a transparent background so it receives mouse
        /// events anywhere. It holds a canvas, which holds the stage. The stage is not
        /// hit-testable, so word hit tests are done by FindWordAt through the inverse transform.
        /// </summary>
        private CloudColumn BuildColumn(System.Windows.Media.Color accentColor, bool isInflow)
        {
            CloudColumn col = new CloudColumn { IsInflow = isInflow };

            Grid colGrid = new Grid();
            colGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            colGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Border viewport = new Border
            {
                Background = Brushes.Transparent, //透明背景承载鼠标事件
                ClipToBounds = true,
                Cursor = null
            };

            Canvas stage = new Canvas
            {
                Width = VW,
                Height = VH,
                Background = Brushes.Transparent,
                IsHitTestVisible = false
            };
            // Ideal formatting, and no layout rounding or pixel snapping, keep the fractional
            // stage positions under the scale transform instead of snapping text to device pixels.
            TextOptions.SetTextFormattingMode(stage, TextFormattingMode.Ideal);
            TextOptions.SetTextRenderingMode(stage, TextRenderingMode.ClearType);
            TextOptions.SetTextHintingMode(stage, TextHintingMode.Animated);
            stage.UseLayoutRounding = false;
            stage.SnapsToDevicePixels = false;
            // Scale is applied before translate, which gives the mapping p * total + pan that
            // FitAndCenter, OnWheel and FindWordAt all assume.
            TransformGroup xf = new TransformGroup();
            xf.Children.Add(col.Scale);
            xf.Children.Add(col.Translate);
            stage.RenderTransform = xf;
            stage.RenderTransformOrigin = new Point(0, 0);

            // This column's hover tooltip. It is added to the shared _tooltipLayer, not to the
            // column, and it stays hidden until a word is hovered.
            Border overlay = new Border
            {
                Visibility = Visibility.Collapsed,
                IsHitTestVisible = false,
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(8, 5, 8, 5),
                MaxWidth = 260,
                UseLayoutRounding = true,
                SnapsToDevicePixels = true
            };
            overlay.SetResourceReference(Border.BackgroundProperty, Privotec.UI.BrushKeys.F3);
            overlay.SetResourceReference(Border.BorderBrushProperty, Privotec.UI.BrushKeys.L2);
            TextBlock overlayText = new TextBlock { FontSize = 12, TextWrapping = TextWrapping.NoWrap, TextTrimming = TextTrimming.CharacterEllipsis };
            overlayText.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.C3);
            overlay.Child = overlayText;
            Panel.SetZIndex(overlay, int.MaxValue);

            // Sized to the stage and placed as the viewport's child, with the stage pinned at its
            // origin.
            Canvas tooltipCanvas = new Canvas { Background = Brushes.Transparent, Width = VW, Height = VH };
            Canvas.SetLeft(stage, 0);
            Canvas.SetTop(stage, 0);
            tooltipCanvas.Children.Add(stage);
            _tooltipLayer.Children.Add(overlay);

            viewport.Child = tooltipCanvas;
            Grid.SetRow(viewport, 0);

            col.Viewport = viewport;
            col.Canvas = stage;
            col.TooltipOverlay = overlay;
            col.TooltipText = overlayText;

            UIElement bar = BuildBottomBar(isInflow);
            Grid.SetRow(bar, 1);

            colGrid.Children.Add(viewport);
            colGrid.Children.Add(bar);
            col.Root = colGrid;

            // Each handler closes over this column, so both columns share the handler code while
            // keeping separate state.
            viewport.MouseWheel += (s, e) => OnWheel(col, e);
            viewport.MouseLeftButtonDown += (s, e) => OnMouseDown(col, e);
            viewport.MouseMove += (s, e) => OnMouseMove(col, e);
            viewport.MouseLeftButtonUp += (s, e) => OnMouseUp(col, e);
            viewport.MouseRightButtonUp += (s, e) => OnRightMouseUp(col, e);
            viewport.MouseLeave += (s, e) => OnViewportMouseLeave(col);

            // A single click is delivered only after 550 ms. A second press inside that window
            // arrives with ClickCount of 2 or more and cancels the pending click, so a double
            // click never also fires a single click.
            col.ClickTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(550) };
            col.ClickTimer.Tick += (_, __) =>
            {
                col.ClickTimer.Stop();
                if (col.PendingClickItem != null && _viewModel != null)
                {
                    _viewModel.OnWordClicked(col.PendingClickItem);
                    col.PendingClickItem = null;
                }
            };

            return col;
        }

        /// <summary>
        /// Bar with the direction badge docked left and a right-aligned legend filling the rest.
        /// The legend stays collapsed until SetBadgeLegend gives it text. ApplyThemeToColumnBar
        /// depends on this child order, with the badge at index 0 and the legend at index 1.
        /// </summary>
        private UIElement BuildBottomBar(bool isInflow)
        {
            string badgeText = isInflow ? "净流入 ▲" : "净流出 ▼";

            DockPanel bar = new DockPanel { Margin = new Thickness(8, 6, 8, 8), LastChildFill = true };

            TextBlock badge = new TextBlock
            {
                Text = badgeText,
                FontWeight = FontWeights.SemiBold,
                FontSize = 14,
                FontFamily = _wordFont,
                VerticalAlignment = VerticalAlignment.Center
            };
            badge.SetResourceReference(TextBlock.ForegroundProperty, isInflow ? Privotec.UI.BrushKeys.DataRise : Privotec.UI.BrushKeys.DataFall);
            DockPanel.SetDock(badge, Dock.Left);
            bar.Children.Add(badge);

            TextBlock legend = new TextBlock
            {
                FontSize = 11,
                Margin = new Thickness(14, 0, 0, 0),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Right,
                TextAlignment = TextAlignment.Right,
                Visibility = Visibility.Collapsed,
                TextTrimming = TextTrimming.CharacterEllipsis,
                FontFamily = _wordFont
            };
            legend.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.Cyan6);
            bar.Children.Add(legend);

            return bar;
        }

        #endregion

        #region 主题与布局刷新

        /// <summary>
        /// Locates the bottom bar by structure, as the last child of the column grid and a
        /// DockPanel, then re-binds the badge and legend foregrounds. It returns the legend for
        /// SetBadgeLegend, or null when the expected structure is not found.
        /// </summary>
        private TextBlock ApplyThemeToColumnBar(CloudColumn col)
        {
            Grid colGrid = col.Root;
            if (colGrid == null || colGrid.Children.Count < 2)
            {
                return null;
            }

            if (!(colGrid.Children[colGrid.Children.Count - 1] is DockPanel bar))
            {
                return null;
            }

            if (bar.Children[0] is TextBlock badge)
            {
                badge.SetResourceReference(TextBlock.ForegroundProperty,
                    col.IsInflow ? Privotec.UI.BrushKeys.DataRise : Privotec.UI.BrushKeys.DataFall);
            }

            TextBlock legend = null;
            if (bar.Children.Count >= 2)
            {
                legend = bar.Children[1] as TextBlock;
                legend?.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.Cyan6);
            }

            return legend;
        }

        /// <summary>
        /// Returns early if either column has not been built yet. Otherwise it re-themes both bars
        /// and sets the legend foreground a second time.
        /// </summary>
        private void ApplyBottomBarTheme()
        {
            if (_left == null || _right == null)
            {
                return;
            }
            TextBlock leftTag = ApplyThemeToColumnBar(_left);
            TextBlock rightTag = ApplyThemeToColumnBar(_right);
            if (leftTag != null)
            {
                leftTag.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.Cyan6);
            }
            if (rightTag != null)
            {

                rightTag.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.Cyan6);
            }
        }

        /// <summary>
        /// Fit scale depends on the viewport size and reserved details depend on scale, so a resize
        /// re-runs the full layout for each column before pushing the new transforms.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            RefitColumn(_left);
            RefitColumn(_right);
            ApplyTransform(_left);
            ApplyTransform(_right);
        }

        /// <summary>
        /// A full relayout when the column has items. Without items it only refits the bounds it
        /// already has.
        /// </summary>
        private void RefitColumn(CloudColumn col)
        {
            if (col.Items != null)
            {
                LayoutColumn(col, col.Items);
            }
            else
            {
                FitAndCenter(col);
            }
        }

        #endregion

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _viewModel?.OnVisibilityChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Detaches from the previous view model and stops it, then attaches to the new one. The
        /// new view model is told the current visibility, and it is drawn at once only if the
        /// control is visible.
        /// </summary>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.RenderRequested -= OnRenderRequested;
                _viewModel.Stop();
            }

            _viewModel = e.NewValue as MoneyFlowCloudViewModel;

            if (_viewModel != null)
            {
                _viewModel.RenderRequested += OnRenderRequested;
                _viewModel.OnVisibilityChanged(IsVisible);
                if (IsVisible)
                {
                    RenderCloud();
                }
            }
        }

        private void OnRenderRequested()
        {
            // Queues RenderCloud on the UI dispatcher, so it runs on the UI thread whichever
            // thread raised the event, and after the current work finishes.
            Dispatcher.BeginInvoke(new Action(RenderCloud));
        }

        #region 词云布局核心

        /// <summary>
        /// Rebuilds both columns from the view model. With no items in either list, only the empty
        /// message (or the view model's error text) is shown.
        /// </summary>
        private void RenderCloud()
        {
            _left.Clear();
            _right.Clear();

            if (_viewModel == null)
            {
                return;
            }

            bool hasIn = _viewModel.InflowItems.Count > 0;
            bool hasOut = _viewModel.OutflowItems.Count > 0;
            bool hasAny = hasIn || hasOut;

            _emptyText.Text = string.IsNullOrEmpty(_viewModel.ErrorText) ? "暂无资金流向数据（交易时段自动刷新）" : _viewModel.ErrorText;
            _emptyText.Visibility = hasAny ? Visibility.Collapsed : Visibility.Visible;
            _left.Root.Visibility = hasAny ? Visibility.Visible : Visibility.Collapsed;
            _right.Root.Visibility = hasAny ? Visibility.Visible : Visibility.Collapsed;
            _divider.Visibility = hasAny ? Visibility.Visible : Visibility.Collapsed;
            if (!hasAny)
            {
                return;
            }

            // The columns may have just switched from Collapsed, when their viewports measured
            // zero. Forcing layout here gives FitAndCenter real ActualWidth and ActualHeight
            // values, because it does nothing on zero size.
            UpdateLayout();

            // ToList takes a snapshot, so later relayouts from resize or zoom reuse these items
            // even if the view model's collections change.
            LayoutColumn(_left, _viewModel.InflowItems.ToList());
            LayoutColumn(_right, _viewModel.OutflowItems.ToList());

            UpdateBadgeLegend();

            ApplyTransform(_left);
            ApplyTransform(_right);
        }

        private void UpdateBadgeLegend()
        {
            SetBadgeLegend(ApplyThemeToColumnBar(_left), _viewModel?.InflowIndustries);
            SetBadgeLegend(ApplyThemeToColumnBar(_right), _viewModel?.OutflowIndustries);
        }

        /// <summary>
        /// Joins each ranked industry as rank, name and count with a separator between them. A null
        /// or empty list hides the legend instead of clearing its text.
        /// </summary>
        private static void SetBadgeLegend(TextBlock legend, List<IndustryRankInfo> tops)
        {
            if (legend == null)
            {
                return;
            }
            string text = tops != null && tops.Count > 0
                ? string.Join("  |  ", tops.Select(t => $"{t.Rank}：{t.Industry}（{t.Count}只）"))
                : null;
            if (string.IsNullOrEmpty(text))
            {
                legend.Visibility = Visibility.Collapsed;
            }
            else
            {
                legend.Text = text;
                legend.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Two-pass layout. The first pass packs without detail lines to measure the content and
        /// get a fit scale, which becomes RefScale. Items whose effective size reaches
        /// SHOW_THRESHOLD are then reserved and the column is packed and fitted again. Example:
        /// BaseFont 50 with RefScale 1.2 and UserScale 1 gives 60 ≥ 55, so the item is reserved.
        /// RefScale keeps its first-pass value, so the refit does not change that decision.
        /// </summary>
        private void LayoutColumn(CloudColumn col, List<MoneyFlowCloudItem> items)
        {
            col.Items = items;
            col.Reserved.Clear();
            PackWords(col);
            FitAndCenter(col);
            col.RefScale = col.FitScale;

            HashSet<MoneyFlowCloudItem> desired = DesiredReserve(col);
            if (desired.Count > 0)
            {
                foreach (MoneyFlowCloudItem it in desired)
                {
                    col.Reserved.Add(it);
                }
                PackWords(col);
                FitAndCenter(col);
            }
        }

        /// <summary>
        /// Chooses which items get a detail line: those with non-empty DetailText whose BaseFont
        /// times RefScale times UserScale is at least SHOW_THRESHOLD. With no items the set is
        /// empty.
        /// </summary>
        private static HashSet<MoneyFlowCloudItem> DesiredReserve(CloudColumn col)
        {
            HashSet<MoneyFlowCloudItem> desired = new HashSet<MoneyFlowCloudItem>();
            if (col.Items == null)
            {
                return desired;
            }
            double escale = col.RefScale * col.UserScale;
            foreach (MoneyFlowCloudItem it in col.Items)
            {
                if (!string.IsNullOrEmpty(it.DetailText) && it.BaseFont * escale >= SHOW_THRESHOLD)
                {
                    desired.Add(it);
                }
            }
            return desired;
        }

        /// <summary>
        /// Repacks only when the reserved set actually changes. It does not refit, so FitScale and
        /// the pan that OnWheel just computed stay valid.
        /// </summary>
        private void RelayoutForZoom(CloudColumn col)
        {
            HashSet<MoneyFlowCloudItem> desired = DesiredReserve(col);
            if (desired.SetEquals(col.Reserved))
            {
                return;
            }
            col.Reserved.Clear();
            foreach (MoneyFlowCloudItem it in desired)
            {
                col.Reserved.Add(it);
            }
            PackWords(col);
        }

        /// <summary>
        /// Places each item, heaviest Weight first, at the first spot on an outward spiral from the
        /// stage center where its box stays inside the padded stage and overlaps no earlier box.
        /// Items that find no spot are left out of Canvas and Words, so they cannot be seen or hit.
        /// </summary>
        private void PackWords(CloudColumn col)
        {
            col.Canvas.Children.Clear();
            col.Words.Clear();
            col.ContentBounds = Rect.Empty;

            // A fixed seed per column gives the same start angles, and therefore the same layout,
            // for the same items on every render.
            Random rnd = new Random(col.IsInflow ? 20260721 : 20260722);

            List<Rect> placed = new List<Rect>();
            double centerX = VW / 2, centerY = VH / 2;

            foreach (MoneyFlowCloudItem item in col.Items.OrderByDescending(i => i.Weight))
            {
                double fontSize = item.BaseFont;
                // Limit overrides the change-based color: "up" on the inflow side and "down" on
                // the outflow side.
                System.Windows.Media.Color color = col.IsInflow ? InflowColor(item) : OutflowColor(item);

                TextBlock nameTb = new TextBlock
                {
                    FontFamily = _wordFont,
                    FontSize = fontSize,
                    FontWeight = WeightForFont(fontSize),
                    Foreground = new SolidColorBrush(color),
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    LineHeight = fontSize * 1.0,
                    LineStackingStrategy = LineStackingStrategy.BlockLineHeight
                };
                nameTb.Inlines.Add(new Run(item.Name));

                // Ranks 1 to 3 get a raised digit in the theme's Cyan6. The digit is at least 14
                // units high or 65% of the word size.
                if (item.IndustryRank >= 1 && item.IndustryRank <= 3)
                {
                    Run numRun = new Run(BadgeDigit(item.IndustryRank))
                    {
                        FontFamily = _wordFont,
                        BaselineAlignment = BaselineAlignment.TextTop,
                        FontWeight = FontWeights.Bold,
                        FontSize = Math.Max(14, fontSize * 0.65)
                    };
                    nameTb.Inlines.Add(numRun);
                    ((Run)nameTb.Inlines.LastInline).SetResourceReference(TextElement.ForegroundProperty,
                        Privotec.UI.BrushKeys.Cyan6);
                }

                // Detail line in the theme's Gold8. It is at least 11 units or 34% of the word
                // size, and its negative top margin of 10% of the word size pulls it under the
                // name. It starts collapsed, and UpdateLabels sets its visibility later.
                TextBlock detailTb = new TextBlock
                {
                    Text = item.DetailText,
                    FontFamily = _wordFont,
                    FontSize = Math.Max(11, fontSize * 0.34),
                    FontWeight = FontWeights.Medium,
                    Opacity = 0.9,
                    TextAlignment = TextAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    Visibility = Visibility.Collapsed,
                    Margin = new Thickness(0, -(fontSize * 0.1), 0, 0)
                };
                detailTb.SetResourceReference(TextBlock.ForegroundProperty, Privotec.UI.BrushKeys.Gold8);

                StackPanel root = new StackPanel
                {
                    Orientation = Orientation.Vertical,
                    RenderTransformOrigin = new Point(0.5, 0.5),
                    RenderTransform = new ScaleTransform(1, 1)
                };
                root.Children.Add(nameTb);
                root.Children.Add(detailTb);
                root.MouseEnter += (s, e) =>
                {
                    Panel.SetZIndex(root, 100);
                    ((ScaleTransform)root.RenderTransform).ScaleX =
                    ((ScaleTransform)root.RenderTransform).ScaleY = 1.08;
                };
                root.MouseLeave += (s, e) =>
                {
                    Panel.SetZIndex(root, 0);
                    ((ScaleTransform)root.RenderTransform).ScaleX =
                    ((ScaleTransform)root.RenderTransform).ScaleY = 1.0;
                };

                // Measured with no size limit to get the natural size. The box adds 10 to the
                // width and 7.5 to the height so neighboring words do not touch.
                nameTb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                Size nameSize = nameTb.DesiredSize;
                double w = nameSize.Width + 10;
                double h = nameSize.Height + 7.5;
                // A collapsed element measures as zero, so the detail is made visible only for
                // measuring and then collapsed again. The box still grows to fit it, which keeps
                // space free for when UpdateLabels shows it.
                if (col.Reserved.Contains(item))
                {
                    detailTb.Visibility = Visibility.Visible;
                    detailTb.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    Size detSize = detailTb.DesiredSize;
                    detailTb.Visibility = Visibility.Collapsed;
                    w = Math.Max(w, detSize.Width + 10);
                    h += detSize.Height + detailTb.Margin.Top;
                }

                // Archimedean spiral with r = 9 * angle, stepping 0.5 rad with y stretched by
                // 1.05. The first candidate is the exact center (r = 0), then r jumps to 9 *
                // (start + 0.5). For example, a start angle of 1.0 gives r = 13.5, then 18, then
                // 22.5, and the search stops past r = 750.
                double angle = rnd.NextDouble() * Math.PI * 2;
                const double a = 9;
                double rMax = Math.Max(VW, VH) * 0.75;
                double r = 0, x = centerX - w / 2, y = centerY - h / 2;
                bool ok = false;
                while (r <= rMax)
                {
                    Rect rect = new Rect(x, y, w, h);
                    if (x >= PAD && y >= PAD && x + w <= VW - PAD && y + h <= VH - PAD
                        && !placed.Any(p => p.IntersectsWith(rect)))
                    {
                        ok = true;
                        break;
                    }
                    angle += 0.5;
                    r = a * angle;
                    x = centerX + r * Math.Cos(angle) - w / 2;
                    y = centerY + r * Math.Sin(angle) * 1.05 - h / 2;
                }
                if (!ok)
                {
                    continue;
                }

                Rect placedRect = new Rect(x, y, w, h);
                placed.Add(placedRect);
                // ContentBounds is the union of all placed boxes, and FitAndCenter and CenterPan
                // center and scale to it.
                col.ContentBounds = (col.ContentBounds == Rect.Empty)
                    ? placedRect : Rect.Union(col.ContentBounds, placedRect);

                // The element sits PAD right and 0.75 * PAD below its box corner. FindWordAt tests
                // these element positions and sizes, not the boxes.
                Canvas.SetLeft(root, x + PAD);
                Canvas.SetTop(root, y + PAD * 0.75);
                col.Canvas.Children.Add(root);

                col.Words.Add(new WordVisual { Root = root, BaseFont = fontSize, Detail = detailTb, Item = item });
            }
        }

        /// <summary>
        /// Computes FitScale so the content bounds fill 95% of the viewport, then pans the content
        /// center to the viewport center at the current total scale. Example: a 400x300 viewport
        /// and 800x400 content give min(0.5, 0.75) * 0.95 = 0.475, and with content centered at
        /// (500,300) PanX = 200 - 237.5 = -37.5. A zero-size viewport leaves every value unchanged,
        /// and empty bounds fall back to the whole stage.
        /// </summary>
        private void FitAndCenter(CloudColumn col)
        {
            double vpW = col.Viewport.ActualWidth, vpH = col.Viewport.ActualHeight;
            if (vpW <= 0 || vpH <= 0)
            {
                return;
            }
            Rect cb = col.ContentBounds;
            double cw = cb.Width > 0 ? cb.Width : VW;
            double ch = cb.Height > 0 ? cb.Height : VH;
            col.FitScale = Math.Min(vpW / cw, vpH / ch) * FIT_FILL;
            double total = col.TotalScale;
            double cx = cb.Width > 0 ? cb.X + cb.Width / 2 : VW / 2;
            double cy = cb.Height > 0 ? cb.Y + cb.Height / 2 : VH / 2;
            col.PanX = vpW / 2 - cx * total;
            col.PanY = vpH / 2 - cy * total;
        }

        private void CenterPan(CloudColumn col)
        {
            double vpW = col.Viewport.ActualWidth, vpH = col.Viewport.ActualHeight;
            if (vpW <= 0 || vpH <= 0)
            {
                return;
            }
            Rect cb = col.ContentBounds;
            double total = col.TotalScale;
            double cx = cb.Width > 0 ? cb.X + cb.Width / 2 : VW / 2;
            double cy = cb.Height > 0 ? cb.Y + cb.Height / 2 : VH / 2;
            col.PanX = vpW / 2 - cx * total;
            col.PanY = vpH / 2 - cy * total;
        }

        /// <summary>
        /// Pushes the column's scale and pan into its transforms, then syncs detail visibility.
        /// </summary>
        private void ApplyTransform(CloudColumn col)
        {
            double total = col.TotalScale;
            col.Scale.ScaleX = col.Scale.ScaleY = total;
            col.Translate.X = col.PanX;
            col.Translate.Y = col.PanY;
            UpdateLabels(col, total);
        }

        /// <summary>
        /// Visibility follows only the Reserved set. The scale argument does not enter into it.
        /// </summary>
        private static void UpdateLabels(CloudColumn col, double totalScale)
        {
            foreach (WordVisual wv in col.Words)
            {
                wv.Detail.Visibility = col.Reserved.Contains(wv.Item) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        #endregion

        #region 鼠标交互

        /// <summary>
        /// Zooms about the cursor. The stage point under the cursor is (pt - pan) / oldTotal, and
        /// keeping it under pt gives newPan = pt - (pt - pan) * newTotal / oldTotal. Example: pt.X
        /// 200, PanX 0 and a ratio of 1.12 give PanX = -24. UserScale is clamped to 0.5..6, and a
        /// wheel step at a limit does nothing.
        /// </summary>
        private void OnWheel(CloudColumn col, MouseWheelEventArgs e)
        {
            e.Handled = true;
            Point pt = e.GetPosition(col.Viewport);
            double oldTotal = col.TotalScale;
            double factor = (e.Delta > 0) ? 1.12 : 0.89;
            double newUser = Math.Min(6.0, Math.Max(0.5, col.UserScale * factor));
            if (Math.Abs(newUser - col.UserScale) < 1e-9)
            {
                return;
            }
            double newTotal = col.FitScale * newUser;
            col.PanX = pt.X - (pt.X - col.PanX) * (newTotal / oldTotal);
            col.PanY = pt.Y - (pt.Y - col.PanY) * (newTotal / oldTotal);
            col.UserScale = newUser;
            RelayoutForZoom(col);
            ApplyTransform(col);
        }

        private void OnMouseDown(CloudColumn col, MouseButtonEventArgs e)
        {
            // A second press cancels the pending single click and reports a double click on the
            // word under the pointer, if there is one.
            if (e.ClickCount >= 2)
            {
                CancelClickTimer(col);
                var item = FindWordAt(col, e.GetPosition(col.Viewport));
                if (item != null) _viewModel?.OnWordDoubleClicked(item);
                e.Handled = true;
                return;
            }
            col.Dragging = true;
            col.WasClick = true;
            col.LastDownPos = e.GetPosition(col.Viewport);
            col.DragStart = col.LastDownPos.Value;
            col.PanStartX = col.PanX;
            col.PanStartY = col.PanY;
            // Capturing the mouse keeps move and release events coming while the pointer is
            // outside the viewport during a drag.
            col.Viewport.CaptureMouse();
            e.Handled = true;
        }

        private void OnMouseMove(CloudColumn col, MouseEventArgs e)
        {
            Point pos = e.GetPosition(col.Viewport);
            if (col.Dragging)
            {
                // Pan is set from the press position and the starting pan, not in steps, so a drag
                // never accumulates drift. Once the pointer passes the threshold the press stops
                // counting as a click, even if the pointer returns.
                double dx = pos.X - col.DragStart.X;
                double dy = pos.Y - col.DragStart.Y;
                if (dx * dx + dy * dy > DRAG_THRESHOLD * DRAG_THRESHOLD)
                {
                    col.WasClick = false;
                }
                col.PanX = col.PanStartX + dx;
                col.PanY = col.PanStartY + dy;
                ApplyTransform(col);
                e.Handled = true;
            }
            else
            {
                UpdateCursorAndTooltip(col, pos);
            }
        }

        /// <summary>
        /// Hides this column's tooltip and forgets the hovered item. The cursor is reset to
        /// inherited unless it is the arrow.
        /// </summary>
        private static void OnViewportMouseLeave(CloudColumn col)
        {
            if (col.TooltipOverlay != null)
            {
                col.TooltipOverlay.Visibility = Visibility.Collapsed;
            }
            col._tooltipItem = null;
            if (col.Viewport.Cursor != Cursors.Arrow)
            {
                col.Viewport.Cursor = null;
            }
        }

        /// <summary>
        /// Shows the hand cursor and tooltip while a word is under the pointer. The tooltip text is
        /// rebuilt only when the hovered item changes, but it is repositioned on every move.
        /// </summary>
        private void UpdateCursorAndTooltip(CloudColumn col, Point viewportPos)
        {
            MoneyFlowCloudItem hit = FindWordAt(col, viewportPos);
            if (hit != null)
            {
                col.Viewport.Cursor = Cursors.Hand;
                if (!ReferenceEquals(col._tooltipItem, hit))
                {
                    col._tooltipItem = hit;
                    if (col.TooltipText != null)
                    {
                        col.TooltipText.Inlines.Clear();
                        System.Windows.Media.Color nameColor = col.IsInflow ? InflowColor(hit) : OutflowColor(hit);
                        col.TooltipText.Inlines.Add(MakeRun(hit.Name, nameColor, FontWeights.SemiBold));
                        col.TooltipText.Inlines.Add(MakeLineBreak());
                        col.TooltipText.Inlines.Add(MakeLabelRun("涨幅： "));
                        // Only positive changes get an explicit "+", since ToString already writes
                        // the minus. Example: 2.5 becomes "+2.50%".
                        string chgPrefix = hit.Chg > 0 ? "+" : string.Empty;
                        string chgValue = chgPrefix + hit.Chg.ToString("0.00", CultureInfo.InvariantCulture) + "%";
                        col.TooltipText.Inlines.Add(MakeRun(chgValue, RiseFallByPrecloseColor(hit.Chg)));
                        col.TooltipText.Inlines.Add(MakeLineBreak());
                        col.TooltipText.Inlines.Add(MakeLabelRun("资金： "));
                        // The sign is written by hand and the absolute value is formatted. Amounts
                        // of 1e8 or more are shown in units of 1e8 and smaller ones in units of
                        // 1e4, each with one decimal. Example: -123456789 shows as "-1.2" with the
                        // larger unit, and zero shows "0.0" with the smaller unit and no sign.
                        string moneyPrefix = hit.MoneyValue > 0 ? "+" : (hit.MoneyValue < 0 ? "-" : string.Empty);
                        double absMoney = Math.Abs(hit.MoneyValue);
                        string moneyValue;
                        if (absMoney >= 1e8)
                        {
                            moneyValue = moneyPrefix + (absMoney / 1e8).ToString("0.0", CultureInfo.InvariantCulture) + "亿";
                        }
                        else
                        {
                            moneyValue = moneyPrefix + (absMoney / 1e4).ToString("0.0", CultureInfo.InvariantCulture) + "万";
                        }
                        col.TooltipText.Inlines.Add(MakeRun(moneyValue, RiseFallByZeroColor(hit.MoneyValue)));
                    }
                }
                if (col.TooltipOverlay != null)
                {
                    // The overlay lives in the shared layer, so the cursor point is converted into
                    // that layer's coordinates first.
                    Point ttPos = col.Viewport.TransformToVisual(_tooltipLayer).Transform(viewportPos);
                    col.TooltipOverlay.Visibility = Visibility.Visible;
                    col.TooltipOverlay.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    Size ttSize = col.TooltipOverlay.DesiredSize;
                    // The overlay goes 12 px right of and below the cursor, flips to the left or
                    // above when it would overflow the layer, and is then clamped inside. Example:
                    // a layer 800 wide, cursor x 750 and a 120-wide tooltip give 762 + 120 > 800,
                    // so the left edge becomes 618.
                    double ly = ttPos.X + 12;
                    if (ly + ttSize.Width > _tooltipLayer.ActualWidth)
                    {
                        ly = ttPos.X - 12 - ttSize.Width;
                    }
                    double ty = ttPos.Y + 12;
                    if (ty + ttSize.Height > _tooltipLayer.ActualHeight)
                    {
                        ty = ttPos.Y - 12 - ttSize.Height;
                    }
                    ly = Math.Max(0, Math.Min(ly, _tooltipLayer.ActualWidth - ttSize.Width));
                    ty = Math.Max(0, Math.Min(ty, _tooltipLayer.ActualHeight - ttSize.Height));
                    Canvas.SetLeft(col.TooltipOverlay, ly);
                    Canvas.SetTop(col.TooltipOverlay, ty);
                }
            }
            else if (col._tooltipItem != null)
            {
                col._tooltipItem = null;
                if (col.TooltipOverlay != null)
                {
                    col.TooltipOverlay.Visibility = Visibility.Collapsed;
                }
                // Only a hand cursor set here is cleared, leaving any other cursor alone.
                if (col.Viewport.Cursor == Cursors.Hand)
                {
                    col.Viewport.Cursor = null;
                }
            }
        }

        /// <summary>
        /// Acts only on a press this column started. If the press stayed a click, it hit-tests at
        /// the press position rather than the release position and (re)starts the single-click
        /// delay with that item, replacing any pending one.
        /// </summary>
        private void OnMouseUp(CloudColumn col, MouseButtonEventArgs e)
        {
            if (!col.Dragging)
            {
                return;
            }
            col.Dragging = false;
            col.Viewport.ReleaseMouseCapture();

            if (col.WasClick && col.LastDownPos.HasValue && _viewModel != null)
            {
                MoneyFlowCloudItem hit = FindWordAt(col, col.LastDownPos.Value);
                if (hit != null)
                {
                    CancelClickTimer(col);
                    col.PendingClickItem = hit;
                    col.ClickTimer.Start();
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Resets zoom to 1 and re-runs the full layout, which recomputes RefScale and the reserved
        /// details, then applies the transform. Any pending click is dropped.
        /// </summary>
        private void OnRightMouseUp(CloudColumn col, MouseButtonEventArgs e)
        {
            CancelClickTimer(col);
            col.UserScale = 1.0;
            if (col.Items != null)
            {
                LayoutColumn(col, col.Items);
            }
            else
            {
                FitAndCenter(col);
            }
            ApplyTransform(col);
            e.Handled = true;
        }

        private static void CancelClickTimer(CloudColumn col)
        {
            if (col.ClickTimer != null && col.ClickTimer.IsEnabled)
            {
                col.ClickTimer.Stop();
            }
            col.PendingClickItem = null;
        }

        /// <summary>
        /// Maps a viewport point back into stage space as (p - pan) / total, then tests each word
        /// element's rectangle, searching from the last one added. Example: point (100,50), pan
        /// (-20,10) and total 0.5 give stage (240,80).
        /// </summary>
        private static MoneyFlowCloudItem FindWordAt(CloudColumn col, Point viewportPos)
        {
            double total = col.TotalScale;
            double cx = (viewportPos.X - col.PanX) / total;
            double cy = (viewportPos.Y - col.PanY) / total;

            for (int i = col.Words.Count - 1; i >= 0; i--)
            {
                WordVisual wv = col.Words[i];
                double left = Canvas.GetLeft(wv.Root);
                double top = Canvas.GetTop(wv.Root);
                double w = wv.Root.ActualWidth;
                double h = wv.Root.ActualHeight;
                if (cx >= left && cx < left + w && cy >= top && cy < top + h)
                {
                    return wv.Item;
                }
            }
            return null;
        }

        #endregion

        #region 配色 / 文本辅助

        /// <summary>
        /// Symmetric bands on the percentage change: 9 and up, 5, 3 and 1 step down through the red
        /// shades, and the mirrored negatives through the greens. Anything strictly between -1 and
        /// 1 is gray. Example: 4.2 gives _red4 and -0.5 gives _gray6.
        /// </summary>
        private System.Windows.Media.Color ChgToColor(double chg)
        {
            if (chg >= 9)
            {
                return _red6;
            }
            if (chg >= 5)
            {
                return _red5;
            }
            if (chg >= 3)
            {
                return _red4;
            }
            if (chg >= 1)
            {
                return _red3;
            }
            if (chg <= -9)
            {
                return _green6;
            }
            if (chg <= -5)
            {
                return _green5;
            }
            if (chg <= -3)
            {
                return _green4;
            }
            if (chg <= -1)
            {
                return _green3;
            }
            return _gray6;
        }

        private System.Windows.Media.Color InflowColor(MoneyFlowCloudItem item) =>
            item.Limit == "up" ? _yellow6 : ChgToColor(item.Chg);

        private System.Windows.Media.Color OutflowColor(MoneyFlowCloudItem item) =>
            item.Limit == "down" ? _purple6 : ChgToColor(item.Chg);

        /// <summary>
        /// Sign-only coloring for the tooltip's change value: red above zero, green below, and gray
        /// at exactly zero.
        /// </summary>
        private System.Windows.Media.Color RiseFallByPrecloseColor(double chg)
        {
            if (chg > 0)
            {
                return _red6;
            }
            if (chg < 0)
            {
                return _green6;
            }
            return _gray6;
        }

        /// <summary>
        /// Same sign rule as the change color, applied to the money amount.
        /// </summary>
        private System.Windows.Media.Color RiseFallByZeroColor(double money)
        {
            if (money > 0)
            {
                return _red6;
            }
            if (money < 0)
            {
                return _green6;
            }
            return _gray6;
        }

        /// <summary>
        /// Leaving fontWeight at its default sets no weight on the run, so it inherits from the
        /// text block.
        /// </summary>
        private Run MakeRun(string text, System.Windows.Media.Color color, FontWeight fontWeight = default)
        {
            Run run = new Run(text) { Foreground = new SolidColorBrush(color) };
            if (_wordFont != null)
            {
                run.FontFamily = _wordFont;
            }
            if (fontWeight != default(FontWeight))
            {
                run.FontWeight = fontWeight;
            }
            return run;
        }

        /// <summary>
        /// Label run whose color is bound to the theme's Gray8, so it follows theme changes without
        /// a rebuild.
        /// </summary>
        private Run MakeLabelRun(string text)
        {
            Run run = new Run(text);
            if (_wordFont != null)
            {
                run.FontFamily = _wordFont;
            }
            run.SetResourceReference(TextElement.ForegroundProperty, Privotec.UI.BrushKeys.Gray8);
            return run;
        }

        private static LineBreak MakeLineBreak() => new LineBreak();

        /// <summary>
        /// Font size bands: SHOW_THRESHOLD and above is Bold, 38 and above is SemiBold, and
        /// anything smaller is Medium.
        /// </summary>
        private static FontWeight WeightForFont(double baseFont)
        {
            if (baseFont >= SHOW_THRESHOLD)
            {
                return FontWeights.Bold;
            }

            if (baseFont >= 38)
            {
                return FontWeights.SemiBold;
            }

            return FontWeights.Medium;
        }

        /// <summary>
        /// Text for the raised rank digit. Only ranks 1 to 3 have one, and PackWords calls this
        /// only for that range.
        /// </summary>
        private static string BadgeDigit(int rank)
        {
            switch (rank)
            {
                case 1:
                    return "1";
                case 2:
                    return "2";
                case 3:
                    return "3";
                default:
                    return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Per-column state shared by layout, transform and mouse handling. Content stage point p
        /// is drawn at p * TotalScale + (PanX, PanY) in the viewport.
        /// </summary>
        private sealed class CloudColumn
        {
            public bool IsInflow;
            public Grid Root;
            public Border Viewport;
            public Canvas Canvas;
            public ScaleTransform Scale = new ScaleTransform(1, 1);
            public TranslateTransform Translate = new TranslateTransform(0, 0);
            public double PanX;
            public double PanY;
            public double UserScale = 1.0;
            public double FitScale = 1.0;
            /// <summary>
            /// FitScale fits the content to the viewport and UserScale is the wheel zoom on top of
            /// it. Only their product is applied.
            /// </summary>
            public double TotalScale => FitScale * UserScale;
            public List<MoneyFlowCloudItem> Items;
            public List<WordVisual> Words = new List<WordVisual>();
            public bool Dragging;
            public Point DragStart;
            public double PanStartX;
            public double PanStartY;
            public bool WasClick;
            public Point? LastDownPos;
            public MoneyFlowCloudItem PendingClickItem;
            public DispatcherTimer ClickTimer;
            /// <summary>
            /// Empty until the first word is placed. PackWords and FitAndCenter treat Empty, or a
            /// zero size, as the whole stage.
            /// </summary>
            public Rect ContentBounds = Rect.Empty;
            /// <summary>
            /// The fit scale from the first pass of the last LayoutColumn. Between full layouts,
            /// reserve decisions therefore change only with UserScale.
            /// </summary>
            public double RefScale = 1.0;
            /// <summary>
            /// Items whose detail line is shown and whose packed box includes room for it.
            /// PackWords, UpdateLabels and RelayoutForZoom all read this set.
            /// </summary>
            public readonly HashSet<MoneyFlowCloudItem> Reserved = new HashSet<MoneyFlowCloudItem>();
            public MoneyFlowCloudItem _tooltipItem;
            public Border TooltipOverlay;
            public TextBlock TooltipText;

            /// <summary>
            /// Drops all drawn words, pending clicks, tooltip state and reservations. Items, the
            /// scales and the pan keep their values.
            /// </summary>
            public void Clear()
            {
                if (ClickTimer != null && ClickTimer.IsEnabled)
                {
                    ClickTimer.Stop();
                }
                PendingClickItem = null;
                LastDownPos = null;
                WasClick = false;
                _tooltipItem = null;
                if (TooltipOverlay != null)
                {
                    TooltipOverlay.Visibility = Visibility.Collapsed;
                }
                Canvas.Children.Clear();
                Words.Clear();
                ContentBounds = Rect.Empty;
                Reserved.Clear();
            }
        }

        /// <summary>
        /// Links a placed element to its item and detail block for hit testing and label
        /// visibility.
        /// </summary>
        private sealed class WordVisual
        {
            public FrameworkElement Root;
            public double BaseFont;
            public TextBlock Detail;
            public MoneyFlowCloudItem Item;
        }
    }
}
