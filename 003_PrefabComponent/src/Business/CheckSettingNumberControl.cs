/*
 * Builds a WPF panel that lets the user assign a numbered group mark to the selected securities.
 * The constructor lays out a 4-column by 3-row grid of small clickable borders, one for each valid
 * number mark plus a cancel mark. It records each mark's label so the border holding the current
 * mark can be found again. A click sets the clicked mark on every selected security, or clears it
 * when the highlighted border is clicked again, then saves through MarkManager and pushes a
 * user-action record. _preBorder tracks the highlighted border and is re-synced whenever
 * visibility changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using PrefabComponent.Util;
using Privotec;
using Privotec.Context;
using Privotec.Core;
using Privotec.UI;
using Privotec.UI.Controls;
using Privotec.UI.ToolsonButton;

namespace PrefabComponent.Business
{
    /// <summary>
    ///     数字标记设置
    /// </summary>
    public class CheckSettingNumberControl : CheckSettingBaseControl
    {
        /// <summary>
        ///     上一次点击标记所在的Border
        /// </summary>
        private Border _preBorder;

        private Grid _tagGrid;

        /// <summary>
        /// Maps each mark to its label. The label's parent Grid sits inside the clickable Border,
        /// so this dictionary is how a mark leads back to its cell for highlighting.
        /// </summary>
        private readonly Dictionary<NumberMark, Label> _numberLabels = new();

        public CheckSettingNumberControl()
        {
            var border = new Border
            {
                BorderThickness = new Thickness(0, 0, 0, 1)
            };
            _tagGrid = new Grid
            {
                Margin = new Thickness(0, 0, 8, 6),
                HorizontalAlignment = HorizontalAlignment.Left,
                Width = 112,
                Height = 100
            };
            var gridRoot = new Grid
            {
                Margin = new Thickness(8, 6, 0, 0)
            };
            // 4 columns by 3 rows gives 12 cells. AddElement takes the column before the row, as
            // the two gridRoot placements below show.
            _tagGrid.AddColumns(4);
            _tagGrid.AddRows(3);
            gridRoot.AddRows(2);
            // Re-syncs the highlight each time the panel is shown or hidden, since the marks may
            // have changed elsewhere.
            IsVisibleChanged += NumberControlOnVisibleChanged;
            border.Child = gridRoot;
            Content = border;
            var mousePosLabel = MarkHelper.CreateResourceLabel(MarkHelper.ResourceProvider.GetMenuTextKey("NumberCheckSettingItemKey"), 0, new Thickness(4, 0, 3, 3), HorizontalAlignment.Left, VerticalAlignment.Center);
            gridRoot.AddElement(mousePosLabel, 0, 0);
            gridRoot.AddElement(_tagGrid, 0, 1);
            // If the mark manager interface is absent, this is null and the loop adds nothing,
            // leaving only the cancel cell.
            var numberMarks = PrivotecContextHelper.PrivotecContext.GetInterface<IMarkManager>()?.ValidateNumberMarks;
            foreach (var item in numberMarks ?? Enumerable.Empty<NumberMark>())
            {
                // The mark's Value picks both its cell and its colour. For example, Value 5 gives
                // row 5/4=1 and column 5%4=1.
                var index = item.Value;
                _numberLabels[item] = AddNumberLabel(index / 4, index % 4, item, MarkHelper.check_number_color_list(index));
            }

            // The cancel cell is placed from Value minus one. A Value of 12, for instance, would
            // give index 11, which is row 2, column 3.
            var cancel_index = MarkHelper.CancelNumberMark.Value - 1;
            _numberLabels[MarkHelper.CancelNumberMark] = AddNumberLabel(cancel_index / 4, cancel_index % 4, MarkHelper.CancelNumberMark, MarkHelper.check_number_color_list(cancel_index));
        }

        private Label AddNumberLabel(int r, int c, NumberMark numberMark, string brush_res_key)
        {
            // The border is the hit target. Its Tag carries the mark so the mouse handlers can
            // recover it.
            var markBorder = new Border
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 20,
                Height = 20,
                BorderThickness = new Thickness(2)
            };
            markBorder.MouseLeave += Border_MouseLeave;
            markBorder.MouseEnter += Border_MouseEnter;
            markBorder.MouseDown += Border_MouseDown;
            var gridRoot = new Grid
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            // The first of two background shapes, drawn at 60% opacity beneath the second. Both
            // use the same colour key through a resource reference, so their fill follows resource
            // changes. The resource must exist as a PathGeometry, or reading Figures throws.
            var markPath2 = new Path
            {
                Width = 16,
                Height = 16,
                Name = "SweepLine",
                Opacity = 0.6,
                Stretch = Stretch.None,
                StrokeThickness = 0,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Data = Geometry.Parse((Application.Current.TryFindResource("DrawingGroup.Mark.NumberMarkBack1") as PathGeometry).Figures.ToString())
            };
            markPath2.SetResourceReference(Shape.FillProperty, brush_res_key);
            Panel.SetZIndex(markPath2, 1);

            var markPath3 = new Path
            {
                Width = 16,
                Height = 16,
                Name = "SecondSweepLine",
                Stretch = Stretch.None,
                StrokeThickness = 0,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                Data = Geometry.Parse((Application.Current.TryFindResource("DrawingGroup.Mark.NumberMarkBack2") as PathGeometry).Figures.ToString())
            };
            markPath3.SetResourceReference(Shape.FillProperty, brush_res_key);
            Panel.SetZIndex(markPath3, 2);

            // NumDic must contain this mark; otherwise the indexer throws KeyNotFoundException.
            var markPath = MarkHelper.GetFlagPath(MarkHelper.NumDic[numberMark]);
            markPath.HorizontalAlignment = HorizontalAlignment.Center;
            markPath.VerticalAlignment = VerticalAlignment.Center;
            markPath.Height = 16;
            markPath.Width = 16;
            var label=MarkHelper.CreateQuickLabel(markPath, 0, ThicknessHelper.zero, HorizontalAlignment.Center, VerticalAlignment.Center);
            label.SetFontSizeKey(FontKeys.Smaller);
            // Z-order 1, 2, 3 keeps the number label above both background shapes.
            Panel.SetZIndex(label, 3);

            gridRoot.Children.Add(markPath2);
            gridRoot.Children.Add(markPath3);
            gridRoot.Children.Add(label);
            markBorder.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));
            markBorder.Child = gridRoot;
            markBorder.Tag = numberMark;
            _tagGrid.AddElement(markBorder, c, r);
            // The label is returned to the constructor for _numberLabels. Its label → Grid →
            // Border parent chain is what NumberControlOnVisibleChanged walks.
            return label;
        }

        /// <summary>
        /// Clears the old highlight, then highlights the current mark's border. A current mark
        /// exists only when exactly one security is selected. The dictionary lookup throws if that
        /// mark was never added to the grid.
        /// </summary>
        private void NumberControlOnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_preBorder != null)
                _preBorder.SetBorderBrushKey(BrushKeys.Transparent);
            var currentNumberMark = GetCurrentNumberMark();
            if (currentNumberMark != null)
                if (_numberLabels[currentNumberMark].Parent is Grid { Parent: Border border })
                {
                    _preBorder = border;
                    border.SetBorderBrushKey(BrushKeys.L3);
                }
                else
                {
                    _preBorder = null;
                }
            else
                _preBorder = null;
        }

        /// <summary>
        /// Clears the previous highlight first, so the _preBorder comparison below decides between
        /// toggling off and switching marks.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_preBorder != null) _preBorder.SetBorderBrushKey(BrushKeys.Transparent);
            MarkHelper.SendAction("ClickMenuNumberMarkAction");//发送埋点消息
            // With no selected securities nothing is changed, although the action message above
            // has already been sent.
            if (Securities.Any())
            {
                if (sender is Border border)
                {
                    var numberMark = border.Tag as NumberMark;
                    // Maps every selected security to the clicked mark. ToDictionary throws if a
                    // security appears twice.
                    var dictionary = new ReadOnlyDictionary<Security, NumberMark>(Securities.ToDictionary(item => item, item => numberMark));
                    // Clicking the already-highlighted border acts as a toggle: every selected
                    // security is mapped to null, which clears its mark.
                    if (_preBorder == border)
                    {
                        dictionary = new ReadOnlyDictionary<Security, NumberMark>(Securities.ToDictionary(item => item, item => (NumberMark)null));
                        _preBorder = null;
                    }
                    else
                    {
                        _preBorder = border;
                    }

                    MarkManager.SetNumberMark(dictionary);
                    Save();
                    // The log text joins each security with its group number. A cleared mark
                    // prints an empty value. The source element is the enclosing ContextMenu's
                    // Tag, and it is null outside a context menu.
                    PrivotecContextHelper.PrivotecContext.GetInterface<IClientContextManager>()?.OnUserActionPush(
                        "设置数字标记["
                        + string.Join("、", dictionary.Select(item => $"{item.Key}:分组{item.Value?.Value}"))
                        + "]",
                        PrivotecContextHelper.PrivotecContext.GetInterface<IClientContextManager>()?.FindAncestor<ContextMenu>(this)?.Tag as UIElement);
                }
            }
        }

        private void Save()
        {
            MarkManager.Save();
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Border border)
            {
                if (border.Tag is NumberMark numberMark)
                {
                    // The cancel cell never gets a hover highlight.
                    if(numberMark!= MarkHelper.CancelNumberMark)
                        border.SetBorderBrushKey(BrushKeys.L3);
                }
            }
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Border border)
            {
                if (border.Tag is NumberMark numberMark)
                {
                    // Keeps the highlight on the current mark's border when the pointer leaves.
                    // With several securities selected, the current mark is null, so every border
                    // clears.
                    if(GetCurrentNumberMark() != numberMark)
                        border.SetBorderBrushKey(BrushKeys.Transparent);
                }
            }
        }

        /// <summary>
        /// Returns null unless exactly one security is selected. That single security's stored mark
        /// is the result.
        /// </summary>
        public NumberMark GetCurrentNumberMark()
        {
            if (Securities.Count() != 1)
                return null;
            return MarkManager.GetNumberMarkInfo(Securities.First());
        }

        /// <summary>
        /// Clears the marks of every selected security and saves, like the toggle-off path, but
        /// leaves _preBorder and the action log untouched.
        /// </summary>
        internal void CancleNumberMark()
        {
            var dictionary = new ReadOnlyDictionary<Security, NumberMark>(Securities.ToDictionary(item => item, item => (NumberMark)null));
            MarkManager.SetNumberMark(dictionary);
            Save();
        }
    }
}
