/*
 * Builds a small palette of color swatches for marking securities and applies the chosen color
 * through the mark manager. The constructor puts a title label above a grid of four columns and
 * two rows. It asks AddLabel for one bordered swatch per color mark plus a cancel swatch, and
 * records each swatch's inner label by mark. _preSelectBorder is shared by the visibility and
 * mouse handlers: showing the control highlights the swatch of the single selected security's
 * current mark. A click either applies the clicked mark to every security or clears the mark when
 * the clicked swatch is already the highlighted one, then saves.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Privotec.Context;
using Privotec.Core;
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Util;
using Panel = System.Windows.Controls.Panel;


namespace PrefabComponent.Business
{
    public class CheckSettingColorControl : CheckSettingBaseControl
    {
        /// <summary>
        /// Swatch border currently drawn with the L3 brush as the selected mark, or null when none
        /// is selected; handlers reset its brush to transparent before replacing it.
        /// </summary>
        private Border                                    _preSelectBorder;
        private Grid                                      _tagGrid;
        /// <summary>
        /// Number of ordinary swatches, which is also the cell index of the cancel swatch: 6 / 4 =
        /// 1 and 6 % 4 = 2 place it in row 1, column 2.
        /// </summary>
        private int                                       _unMarkerNumber = 6;
        /// <summary>
        /// Maps each mark to the label returned by AddLabel; the visibility handler walks from that
        /// label up to its Border.
        /// </summary>
        private Dictionary<ColorMark, System.Windows.Controls.Label> _colorLabels = new Dictionary<ColorMark, System.Windows.Controls.Label>();
        

        public CheckSettingColorControl()
        {
            _tagGrid = new Grid()
                       {
                           Margin = new Thickness(0, 0, 8, 6),
                           Width  = 112,
                           HorizontalAlignment = HorizontalAlignment.Left,
                           Height              = 60
                       };
            var mainGrid = new Grid()
                           {
                               Margin = new Thickness(8, 6, 0, 0),
                           };
            mainGrid.AddRows(2);
            // Four columns by two rows give eight cells, of which six colors plus the cancel
            // swatch fill seven.
            _tagGrid.AddColumns(4);
            _tagGrid.AddRows(2);
            
            this.IsVisibleChanged += ColorControlOnVisibleChanged;
            
            
            this.Content = mainGrid;
            var label = MarkHelper.CreateResourceLabel(MarkHelper.ResourceProvider.GetMenuTextKey("ColorCheckSettingItemKey"), 0, new Thickness(4, 0, 3, 3), HorizontalAlignment.Left);
            mainGrid.AddElement(label, 0, 0, 1, 1);
            mainGrid.AddElement(_tagGrid, 0,1,1,1);
                
            // Indexed 0.._unMarkerNumber-1 below, so the manager must supply at least six color
            // marks; if the interface is missing no color is placed.
            var colorMarks = PrivotecContextHelper.PrivotecContext.GetInterface<IMarkManager>()?.ValidateColorMarks;
            // i / 4 and i % 4 fill row 0 columns 0 to 3, then row 1 columns 0 and 1; for example i
            // = 5 gives row 1, column 1.
            for (int i = 0; colorMarks != null && i < _unMarkerNumber; i++)
            {
                var colorMark = colorMarks[i];
                _colorLabels[colorMark] = AddLabel(i / 4, i % 4, colorMark);
            }

            _colorLabels[MarkHelper.CancelColorMark] = AddLabel(_unMarkerNumber / 4, _unMarkerNumber % 4, MarkHelper.CancelColorMark);
        }

        /// <summary>
        /// Returns the quick label whose Parent is the 16 by 16 grid and whose grid's Parent is the
        /// 20 by 20 border; ColorControlOnVisibleChanged relies on exactly this nesting to find the
        /// border.
        /// </summary>
        System.Windows.Controls.Label AddLabel(int r, int c, ColorMark colorMark)
        {
            var border = new Border
                         {
                             Width           = 20,
                             Height          = 20,
                             CornerRadius    = new CornerRadius(2),
                             BorderThickness = new Thickness(2),
                             IsHitTestVisible = true,
                         };
            border.MouseEnter += Border_MouseEnter;
            border.MouseLeave += Border_MouseLeave;
            border.MouseDown  += Border_MouseDown;
            // The mouse handlers recover the mark from the sender through this Tag.
            border.Tag        =  colorMark;
            var panel = new Grid()
                        {
                            Width  = 16,
                            Height = 16
                        };

            // The shape comes from the figures of a resource geometry, so that resource must
            // resolve to a PathGeometry when the control is built, otherwise the null-forgiving
            // dereference throws. The fill is a dynamic resource reference, so it follows the
            // mark's color resource.
            var path = new Path()
                       {
                           Width               = 16,
                           Height              = 16,
                           Stretch             = Stretch.None,
                           StrokeThickness     = 0d,
                           HorizontalAlignment = HorizontalAlignment.Center,
                           VerticalAlignment   = VerticalAlignment.Center,
                           Name = "SecondSweepLine",
                           Data = Geometry.Parse(((Application.Current.TryFindResource("DrawingGroup.Mark.ColorMarkBack") as PathGeometry)!.Figures).ToString())
                       };
            path.SetResourceReference(Shape.FillProperty, colorMark.ColorResource);
            Panel.SetZIndex(path, 1);
            
            
            var quickLabel = MarkHelper.CreateQuickLabel(path, 0, Privotec.UI.ToolsonButton.ThicknessHelper.zero, HorizontalAlignment.Center, VerticalAlignment.Center);
            quickLabel.Tag = colorMark;
            panel.Children.Add(quickLabel);
            // Only the cancel swatch gets a second path from another resource geometry, layered in
            // the same grid as its color shape.
            if (colorMark == MarkHelper.CancelColorMark)
            {
                var path1 = MarkHelper.GetFlagPath(((Application.Current.TryFindResource("DrawingGroup.Mark.Number10") as PathGeometry)!.Figures).ToString());
                path1.HorizontalAlignment = HorizontalAlignment.Center;
                path1.VerticalAlignment   = VerticalAlignment.Center;
                path1.Width = 16;
                path1.Height = 16;
                path1.Margin                 = new Thickness(-1, 0, 0, 0);
                panel.Children.Add(path1);
            }
            border.Child = panel;
            // AddLabel receives row then column but passes them to AddElement as column then row.
            _tagGrid.AddElement(border, c, r, 1, 1);
            return quickLabel;
        }

        /// <summary>
        /// Runs on both show and hide. It clears the old highlight and highlights again only when
        /// GetCurrentColorMark returns a mark, that is when exactly one security is selected and it
        /// has one. The indexer lookup requires that mark to be one of the keys added in the
        /// constructor.
        /// </summary>
        private void ColorControlOnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _preSelectBorder?.SetBorderBrushKey(BrushKeys.Transparent);
            var colorMark = GetCurrentColorMark();
            

            if (colorMark != null  && _colorLabels[colorMark] is { Parent: Grid{ Parent: Border border }} label)
            {
                _preSelectBorder = border;
                border.SetBorderBrushKey(BrushKeys.L3);
            }
            else
            {
                _preSelectBorder = null;
            }
        }

        /// <summary>
        /// Example: security A has red and the red swatch is highlighted; clicking red maps A to
        /// null and clears the selection, while clicking blue maps A to blue and makes the blue
        /// border the selection. The new selection keeps the L3 brush set by MouseEnter, since
        /// MouseLeave leaves it when it matches the current mark.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _preSelectBorder?.SetBorderBrushKey(BrushKeys.Transparent);
            MarkHelper.SendAction("ClickMenuColorMarkAction");
            // With no securities only the action is sent and the old highlight removed;
            // _preSelectBorder still keeps its reference.
            if (Securities.Any() && sender is Border border)
            {
                var colorMark                 = border.Tag as ColorMark;
                // ToDictionary throws on duplicate keys, so Securities must hold distinct items.
                var colorMarkInfo = new ReadOnlyDictionary<Security, ColorMark>(Securities.ToDictionary(item => item, item => colorMark));
                if (_preSelectBorder == border)
                {
                    colorMarkInfo = new ReadOnlyDictionary<Security, ColorMark>(Securities.ToDictionary(item => item, item => (ColorMark)null));
                    _preSelectBorder = null;
                }
                else
                {
                    _preSelectBorder = border;
                }
                
                MarkManager.SetColorMark(colorMarkInfo);
                
               
                Save();
                
                // Logs each security with its color resource, which is empty for a cleared mark.
                // The entry is attached to the UIElement held in the Tag of the enclosing
                // ContextMenu, when one is found.
                PrivotecContextHelper.PrivotecContext.GetInterface<IClientContextManager>()?.OnUserActionPush("设置颜色标记["+string.Join("、", colorMarkInfo.Select(item => $"{item.Key}:颜色{item.Value?.ColorResource}"))+"]", PrivotecContextHelper.PrivotecContext.GetInterface<IClientContextManager>()?.FindAncestor<ContextMenu>(this)?.Tag as UIElement);
            }
        }

        private void Save()
        {
            MarkManager.Save();
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            // With more than one security GetCurrentColorMark is null, so every swatch loses its
            // highlight when the pointer leaves.
            if (sender is Border { Tag: ColorMark colorMark } && colorMark != GetCurrentColorMark())
            {
                (sender as Border)?.SetBorderBrushKey(BrushKeys.Transparent);
            }
        }

        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            // The cancel swatch never gets a hover highlight.
            if (sender is Border { Tag: ColorMark colorMark } && colorMark != MarkHelper.CancelColorMark)
            {
                (sender as Border)?.SetBorderBrushKey(BrushKeys.L3);
            }
        }

        public ColorMark GetCurrentColorMark()
        {
            // A current mark exists only for a single selected security; zero or several give
            // null.
            if (Securities.Count() != 1)
            {
                return null;
            }
            
            return MarkManager.GetColorMarkInfo(Securities.First());
        }

        public void CancleColorMark()
        {
            // Clears the color mark of every selected security and saves;
            // CheckSettingControl.CancelAllMark calls this.
            var dictionary = new ReadOnlyDictionary<Security, ColorMark>(Securities.ToDictionary(item => item, item => (ColorMark)null));
            MarkManager.SetColorMark(dictionary);
            Save();
        }

    }

}
