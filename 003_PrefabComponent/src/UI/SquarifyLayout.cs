/*
 * Lays out weighted tiles as a squarified tree map inside a rectangle. SquarifyMath drops items of
 * weight zero or less and turns weight into area through one scale factor. It then grows a row
 * item by item while Worst says the row's worst aspect ratio does not get worse. When it would,
 * LayoutRow places the row as a strip along the shorter side and returns the rest of the rectangle
 * for the next row. The tiles go into one shared result list in the order they are placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PrefabComponent.Model;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Squarified tree-map layout: tiles get areas in proportion to their weights, laid in rows
    /// along the shorter side so that they stay as square as possible.
    /// </summary>
    public class SquarifyLayout
    {
        public List<TreeNodeOutputItem> SquarifyMath(Rect rect, List<TreeNodeInputItem> items, bool sort)
        {
            var result = new List<TreeNodeOutputItem>();
            // A null list counts as empty; items keep their input order unless sort is set.
            var valid = (items ?? new List<TreeNodeInputItem>()).Where(x => x.Weight > 0).ToList();
            var total = valid.Sum(x => x.Weight);
            // No valid items, a rectangle without area or a zero total all give an empty list.
            if (valid.Count == 0 || rect.Width <= 0 || rect.Height <= 0 || total <= 0)
            {
                return result;
            }
            if (sort)
            {
                valid = valid.OrderByDescending(x => x.Weight).ToList();
            }
            // Area per unit of weight: a 100 x 50 rectangle with weights 3 and 2 gives 5000 / 5 =
            // 1000.
            var scale = rect.Width * rect.Height / total;
            var row = new List<TreeNodeInputItem>();
            foreach (var item in valid)
            {
                var side = Math.Min(rect.Width, rect.Height);
                // With weights 3 and 2 in 100 x 50, side is 50; Worst of [3] is 1.2 and Worst of
                // [3, 2] is 5, so [3] is laid out alone and 2 starts a new row.
                if (row.Count > 0 && Worst(row, side, scale) < Worst(row.Append(item).ToList(), side, scale))
                {
                    rect = LayoutRow(row, rect, scale, result);
                    row.Clear();
                }
                row.Add(item);
            }
            // The last row is laid out in whatever rectangle is left, even if it holds a single
            // item.
            LayoutRow(row, rect, scale, result);
            return result;
        }

        /// <summary>
        /// Worst aspect ratio of a row laid along a side.
        /// </summary>
        private static double Worst(List<TreeNodeInputItem> row, double side, double scale)
        {
            var areas = row.Select(x => x.Weight * scale).ToList();
            var sum = areas.Sum();
            var s2 = side * side;
            // The larger of the tallest tile's ratio and the thinnest tile's ratio; 1 means every
            // tile in the row is square.
            return Math.Max(s2 * areas.Max() / (sum * sum), sum * sum / (s2 * areas.Min()));
        }

        /// <summary>
        /// Lays a row along the shorter side of the rectangle and returns what is left of it.
        /// </summary>
        private static Rect LayoutRow(List<TreeNodeInputItem> row, Rect rect, double scale, List<TreeNodeOutputItem> result)
        {
            var sum = row.Sum(x => x.Weight) * scale;
            var horizontal = rect.Width >= rect.Height;
            // The strip's thickness makes its area equal to the row's total; for [3] in 100 x 50
            // it is 3000 / 50 = 60, giving tile (0, 0, 60, 50).
            var thickness = horizontal ? sum / rect.Height : sum / rect.Width;
            var offset = 0.0;
            foreach (var item in row)
            {
                // Each tile's length along the strip is its area over the thickness, so the
                // lengths add up to the shorter side.
                var length = item.Weight * scale / thickness;
                var tile = horizontal
                    ? new Rect(rect.X, rect.Y + offset, thickness, length)
                    : new Rect(rect.X + offset, rect.Y, length, thickness);
                offset += length;
                result.Add(new TreeNodeOutputItem { ItemRect = tile, Content = item.Content, Value = item.Value, Extension = item.Extension });
            }
            // For the trace the rest is (60, 0, 40, 50), and weight 2 then fills it as a 40 x 50
            // tile; Max(0, ...) keeps rounding from giving a negative size.
            return horizontal
                ? new Rect(rect.X + thickness, rect.Y, Math.Max(0, rect.Width - thickness), rect.Height)
                : new Rect(rect.X, rect.Y + thickness, rect.Width, Math.Max(0, rect.Height - thickness));
        }
    }
}
