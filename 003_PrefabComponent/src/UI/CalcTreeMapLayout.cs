/*
 * Lays out weighted tree nodes as a squarified treemap inside a rectangle and writes each node's
 * item and draw rectangles back into its NodeModel. CalcLayout filters and sorts the nodes by
 * weight, scales the weights into areas, and passes them to Squarify. Squarify grows a row while
 * the worst aspect ratio from CalcWhRate keeps improving, then calls LayoutRect to place that row.
 * LayoutRect takes the row off one side of the remaining area, stacks its items, and shrinks
 * _remainingArea. The _last*Rect fields carry the previous row's draw rectangle, so the next row
 * is offset by NodeMargin; all of this state lives in instance fields for the length of one
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PrefabComponent.Model;
using PrefabComponent.Util;

namespace PrefabComponent.UI
{
    /// <summary>
    /// 计算树图布局
    /// </summary>
    public class CalcTreeMapLayout
    {
        /// <summary>
        /// Part of _rect not yet given to a row. CalcLayout sets it to the whole rect, each
        /// LayoutRect call shrinks it, and Squarify and CalcWhRate read it to get the current short
        /// side.
        /// </summary>
        private Rect _remainingArea;
        /// <summary>
        /// Full drawing area; item and draw rectangles are clamped to its right and bottom edges.
        /// </summary>
        private Rect _rect;
        private List<TreeNode<IconNodeViewModel>> _inputData = new List<TreeNode<IconNodeViewModel>>();
        /// <summary>
        /// CalcLayout clears, refills and returns this same list on every call, so a list returned
        /// earlier changes on the next call.
        /// </summary>
        private readonly List<TreeNode<IconNodeViewModel>> _resultData = new List<TreeNode<IconNodeViewModel>>();
        /// <summary>
        /// Draw rectangle of the previous row when that row was a column. At most one of this and
        /// _lastHorizontalRect is non-empty, because each Adjust method empties the other.
        /// </summary>
        private Rect _lastVerticalRect = Rect.Empty;
        private Rect _lastHorizontalRect = Rect.Empty;

        /// <summary>
        /// 两个方格之间的间距 默认为2
        /// </summary>
        public double NodeMargin { get; set; } = 2;

        /// <summary>
        /// 获取布局的值
        /// </summary>
        /// <param name="rect">画图区域</param>
        /// <param name="values">值</param>
        /// <param name="bCalcRate">保留参数</param>
        /// <returns>绘制矩形和背景色占比数据集合</returns>
        public List<TreeNode<IconNodeViewModel>> CalcLayout(Rect rect, List<TreeNode<IconNodeViewModel>> values, bool bCalcRate = true)
        {
            //清空原有的数据
            _resultData.Clear();

            // Every incoming node is hidden first, so nodes filtered out below, or not reached
            // before the area runs out, stay hidden. LayoutRect shows the nodes it places.
            foreach (var item in values)
            {
                item.Value.NodeModel.IsShowNode = false;
            }

            if (rect.Width == 0 || rect.Height == 0)
            {
                // A zero-sized area returns the emptied list with every node hidden.
                return _resultData;
            }



            // NaN and zero weights get no tile. Descending order feeds Squarify's greedy row
            // building.
            _inputData = values.Where(x => !double.IsNaN(x.Value.NodeModel.NodeWeight) && x.Value.NodeModel.NodeWeight != 0.0).OrderByDescending(x => x.Value.NodeModel.NodeWeight).ToList();

            //计算出所有权重的和，为后续计算占比做铺垫
            var totalWeight = _inputData.Sum(item => item.Value.NodeModel.NodeWeight);
            var rectArea = rect.Width * rect.Height;
            // Scales weights so they sum to the rect area. Example: a 100x50 rect has area 5000,
            // and weights 3 and 2 give a rate of 1000, so CalcNodeWeight becomes 3000 and 2000. If
            // every weight is filtered out, the rate is infinite, but nothing is left to scale or
            // lay out.
            var calcRate = rectArea / totalWeight;
            //则占比面积等于权重的值再乘倍数，倍数为画布总面积值除以权重值的和
            foreach (var itemData in _inputData)
            {
                var itemModel = itemData.Value.NodeModel;

                if (!double.IsNaN(itemModel.NodeWeight))
                {
                    itemModel.CalcNodeWeight = itemModel.NodeWeight * calcRate;
                }
            }

            _rect = rect;
            _remainingArea = rect;

            //执行计算
            Squarify(_inputData, new List<TreeNode<IconNodeViewModel>>());

            return _resultData;
        }

        /// <summary>
        /// 执行的具体计算
        /// </summary>
        /// <param name="inputs">原始数据</param>
        /// <param name="curValues">单排数据</param>
        private void Squarify(List<TreeNode<IconNodeViewModel>> inputs, List<TreeNode<IconNodeViewModel>> curValues)
        {
            int index = 0;
            _lastVerticalRect = Rect.Empty;  // 初始化为空状态
            _lastHorizontalRect = Rect.Empty;  // 初始化为空状态

            while (true)
            {
                if (_remainingArea.Width == 0 || _remainingArea.Height == 0)
                {
                    return;
                }

                // isLast is true only after every input is consumed, so only the final row flushed
                // below counts as last; the flush in the else branch always passes false.
                var isLast = index == inputs.Count;

                if (index >= inputs.Count)
                {
                    if (curValues.Count != 0)
                    {
                        LayoutRect(curValues, isLast);
                    }
                    return;
                }
                var curData = inputs[index];//当前计算节点
                var newCol = new List<TreeNode<IconNodeViewModel>>(curValues) { curData };
                // Compares the worst aspect ratio with and without the candidate. An empty row
                // rates double.MaxValue, so the first candidate of a row is normally taken.
                // Example with short side 50: {3000} rates 1.2, while {3000, 2000} rates 5, so the
                // row closes holding only 3000.
                double rateNew = CalcWhRate(newCol);
                double ratecur = CalcWhRate(curValues);
                if (rateNew < ratecur)
                {
                    index++;
                    curValues = newCol;
                }
                else
                {
                    // An empty row here means even a single item did not beat MaxValue, so no
                    // progress is possible and the loop stops.
                    if (curValues.Count == 0)
                    {
                        return;
                    }
                    LayoutRect(curValues, isLast);
                    // index is not advanced, so the rejected item starts the next row and is rated
                    // against the shrunk area.
                    curValues = new List<TreeNode<IconNodeViewModel>>();
                }
            }
        }

        private double EnsureNonNegative(double value)
        {
            return value < 0 ? 0 : value;
        }

        private bool IsValidRect(Rect rect)
        {
            return !double.IsNaN(rect.Width) && !double.IsNaN(rect.Height) &&
                   !double.IsNaN(rect.Left) && !double.IsNaN(rect.Top);
        }

        /// <summary>
        /// 布局当前列数据
        /// </summary>
        /// <param name="preValues"></param>
        /// <param name="isLast"></param>
        void LayoutRect(List<TreeNode<IconNodeViewModel>> preValues, bool isLast)
        {
            // If the area is wider than tall, the row becomes a column on the left spanning the
            // height; otherwise it becomes a strip along the top spanning the width.
            var isVertical = _remainingArea.Width > _remainingArea.Height;
            // otherSideLength below is the row thickness: the row's scaled area divided by the
            // short side. In the example, 3000/50 gives 60.
            var oneSideLength = isVertical ? _remainingArea.Height : _remainingArea.Width;
            //将数据值，一纬计算出，用于定位
            double otherSideLength = Math.Round(preValues.Sum(r => r.Value.NodeModel.CalcNodeWeight) / oneSideLength, 2);
            // 确保剩余区域不超过渲染面板边界
            _remainingArea.Width = Math.Max(_rect.Right - _remainingArea.Left, 0);
            _remainingArea.Height = Math.Max(_rect.Bottom - _remainingArea.Top, 0);

            // 边界检查：如果剩余区域已经为0，直接返回
            if (_remainingArea.Width == 0 || _remainingArea.Height == 0)
            {
                return;
            }

            // 安全创建remainingArea，确保宽高不为负数
            Rect remainingArea = InitializeRemainingArea(isVertical, otherSideLength, _remainingArea);

            // Starts at the far end (bottom for a column, right for a strip); CalculateItemRect
            // walks it back toward the top or left.
            var currentPosition = isVertical ? _remainingArea.Bottom : _remainingArea.Right;
            Rect drawRect = CreateDrawRect(isVertical, otherSideLength, remainingArea);

            Rect preItemRect = Rect.Empty;
            var index = 0;

            // Walks the row in reverse, so the smallest item lands at the far end first and
            // _resultData gets each row in ascending weight.
            foreach (var current in preValues.AsEnumerable().Reverse())
            {
                // Length along the row is area divided by thickness: 3000/60 = 50, which fills the
                // 50-high column.
                var itemOtherLength = current.Value.NodeModel.CalcNodeWeight / otherSideLength;

                Rect itemRect = CalculateItemRect(isVertical, ref currentPosition, itemOtherLength, otherSideLength, _remainingArea);

                AdjustItemRect(ref itemRect, isLast, drawRect);

                // Each item after the first is cut so it ends NodeMargin before the item placed
                // just before it.
                if (preItemRect != Rect.Empty)
                {
                    if (isVertical)
                    {
                        var heightDiff = preItemRect.Top - itemRect.Top - NodeMargin;
                        itemRect.Height = Math.Max(heightDiff, 0);
                    }
                    else
                    {
                        var widthDiff = preItemRect.Left - itemRect.Left - NodeMargin;
                        itemRect.Width = Math.Max(widthDiff, 0);
                    }
                }
                // The first placed item is stretched to the draw rect's far edge, which absorbs
                // rounding from the 2-decimal thickness and PixelAlign.
                if (index == 0)
                {
                    if (isVertical)
                    {
                        itemRect.Height = Math.Max(itemRect.Height, drawRect.Bottom - itemRect.Top);
                    }
                    else
                    {
                        itemRect.Width = Math.Max(itemRect.Width, drawRect.Right - itemRect.Left);
                    }
                }
                preItemRect = itemRect;
                current.Value.NodeModel.ItemRect = itemRect;
                current.Value.NodeModel.RrawRect = drawRect;
                current.Value.NodeModel.IsShowNode = true;
                _resultData.Add(current);
                index++;
            }
            // Committed only after the loop, because CalculateItemRect above still needs the old
            // left and top.
            _remainingArea = remainingArea;
        }

        /// <summary>
        /// The band covers the whole row: it starts at the remaining area's origin, is the
        /// thickness across, and runs the new remaining area's length along the row. It is then
        /// offset from the previous row, realigned, and clamped to _rect.
        /// </summary>
        Rect CreateDrawRect(bool isVertical, double oneSideLength, Rect remainingArea)
        {
            var drawRect = isVertical
                ? new Rect(_remainingArea.X.PixelAlign(), _remainingArea.Y.PixelAlign(),
                    oneSideLength.PixelAlign(), remainingArea.Height.PixelAlign())
                : new Rect(_remainingArea.X.PixelAlign(), _remainingArea.Y.PixelAlign(),
                    remainingArea.Width.PixelAlign(), oneSideLength.PixelAlign());
            if (isVertical)
            {
                AdjustVerticalDrawRect(ref drawRect);
            }
            else
            {
                AdjustHorizontalDrawRect(ref drawRect);
            }
            var drawRectAli = new Rect(drawRect.X.PixelAlign(), drawRect.Y.PixelAlign(),
                drawRect.Width.PixelAlign(), drawRect.Height.PixelAlign());
            //最终检查，确保drawRect不超出整个矩形区域
            if (drawRectAli.Right > _rect.Right)
            {
                drawRectAli.Width = Math.Max(_rect.Right - drawRectAli.Left, 0);
            }
            if (drawRectAli.Bottom > _rect.Bottom)
            {
                drawRectAli.Height = Math.Max(_rect.Bottom - drawRectAli.Top, 0);
            }
            return drawRectAli;
        }

        private void AdjustVerticalDrawRect(ref Rect drawRect)
        {
            // Only one branch can fire. After a column, the band moves NodeMargin right and
            // narrows; after a strip, it moves NodeMargin down and shortens.
            if (_lastVerticalRect != Rect.Empty)
            {
                drawRect.X = _lastVerticalRect.Right + NodeMargin;
                drawRect.Y = _lastVerticalRect.Y;
                drawRect.Width = Math.Max(drawRect.Width - NodeMargin,0);
            }
            if (_lastHorizontalRect != Rect.Empty)
            {
                drawRect.X = _lastHorizontalRect.X;
                drawRect.Y = _lastHorizontalRect.Bottom + NodeMargin;
                drawRect.Height = Math.Max(drawRect.Height - NodeMargin, 0);
            }
            // Recorded so the next row's band is offset from this one.
            _lastVerticalRect = drawRect;
            _lastHorizontalRect = Rect.Empty;  // 重置水平矩形为空
        }

        /// <summary>
        /// Applies the same offsets as the vertical case; it differs only in which field it
        /// records.
        /// </summary>
        private void AdjustHorizontalDrawRect(ref Rect drawRect)
        {
            if (_lastVerticalRect != Rect.Empty)
            {
                drawRect.X = _lastVerticalRect.Right + NodeMargin;
                drawRect.Y = _lastVerticalRect.Y;
                drawRect.Width = Math.Max(drawRect.Width - NodeMargin, 0);
            }
            if (_lastHorizontalRect != Rect.Empty)
            {
                drawRect.X = _lastHorizontalRect.X;
                drawRect.Y = _lastHorizontalRect.Bottom + NodeMargin;
                drawRect.Height = Math.Max(drawRect.Height - NodeMargin, 0);
            }
            _lastHorizontalRect = drawRect;
            _lastVerticalRect = Rect.Empty;  // 重置垂直矩形为空
        }

        /// <summary>
        /// Clamps to the outer rect first, then to the draw rect. In the last row, it then grows
        /// the tile to the outer right and bottom edges so leftover space from rounding is filled.
        /// </summary>
        private void AdjustItemRect(ref Rect itemRect, bool isLast, Rect drawRect)
        {
            itemRect.Width = Math.Min(itemRect.Width, _rect.Right - itemRect.Left); // 确保宽度有效
            itemRect.Height = Math.Min(itemRect.Height, _rect.Bottom - itemRect.Top); // 确保高度有效
            // 确保itemRect不超出drawRect范围
            itemRect.X = Math.Max(itemRect.X, drawRect.X);
            itemRect.Y = Math.Max(itemRect.Y, drawRect.Y);
            itemRect.Width = Math.Min(itemRect.Width, drawRect.Width);
            itemRect.Height = Math.Min(itemRect.Height, drawRect.Height);
            if (isLast)
            {
                itemRect.Width = Math.Max(_rect.Right - itemRect.Left, itemRect.Width);
                itemRect.Height = Math.Max(_rect.Bottom - itemRect.Top, itemRect.Height);
            }
        }

        /// <summary>
        /// LayoutRect passes isVertical here, so the true branch removes the thickness from the
        /// left and the other branch removes it from the top. The remaining size is floored at
        /// zero.
        /// </summary>
        private Rect InitializeRemainingArea(bool isHorizontal, double oneSideLength, Rect remainingArea)
        {
            double x, y, width, height;
            if (isHorizontal)
            {
                var remainWidth = EnsureNonNegative(remainingArea.Width - oneSideLength);

                x = (remainingArea.X + oneSideLength).PixelAlign();
                y = remainingArea.Y.PixelAlign();
                width = remainWidth.PixelAlign();
                height = remainingArea.Height.PixelAlign();
                return new Rect(x, y, width, height);
            }
            var remainHeight = EnsureNonNegative(remainingArea.Height - oneSideLength);

            x = remainingArea.Left.PixelAlign();
            y = (remainingArea.Top + oneSideLength).PixelAlign();  // 像素对齐
            width = remainingArea.Width.PixelAlign();
            height = remainHeight.PixelAlign();
            return new Rect(x, y, width, height);
        }

        /// <summary>
        /// Each call lowers currentPosition by the item's length, so successive items stack toward
        /// the start. A negative start is floored at zero only in the returned rect; the ref value
        /// keeps the raw difference.
        /// </summary>
        private Rect CalculateItemRect(bool isHorizontal, ref double currentPosition, double otherSideLength,
            double oneSideLength, Rect remainingArea)
        {
            if (isHorizontal)
            {
                var nextPosition = EnsureNonNegative(currentPosition - otherSideLength);//otherSideLength预处理
                currentPosition -= otherSideLength;
                // 像素对齐
                return new Rect(new Point(remainingArea.Left, nextPosition.PixelAlign()),
                    new Size(oneSideLength.PixelAlign(), otherSideLength.PixelAlign()));
            }
            var nextPositionCalc = EnsureNonNegative(currentPosition - otherSideLength);//otherSideLength预处理
            currentPosition -= otherSideLength;
            return new Rect(new Point(nextPositionCalc.PixelAlign(), remainingArea.Top),
                new Size(otherSideLength.PixelAlign(), oneSideLength.PixelAlign()));// 像素对齐
        }

        /// <summary>
        /// 计算宽度高度比
        /// </summary>
        /// <param name="curValues"></param>
        double CalcWhRate(List<TreeNode<IconNodeViewModel>> curValues)
        {
            // Returns MaxValue for an empty row or a zero-sized area, so any real row compares as
            // better.
            if (!curValues.Any() || _remainingArea.Width == 0 || _remainingArea.Height == 0)
            {
                return double.MaxValue; // 返回一个极大值，表示该排布不适用
            }

            // 取剩余区域的短边
            double currentArea = Math.Min(_remainingArea.Width, _remainingArea.Height);
            var currentWeightSum = curValues.Sum(r => r.Value.NodeModel.CalcNodeWeight);
            double side = (currentWeightSum / currentArea);  // 计算当前列的边长

            // 计算图形的最大纵横比
            double aspectRatio = curValues.Max(r =>
            {
                var itemCalcWeight = r.Value.NodeModel.CalcNodeWeight;
                // The item is side thick and itemCalcWeight/side long. The two terms are its
                // long-to-short ratio taken each way, so the larger one is the item's aspect
                // ratio, at least 1; the row's score is the worst item.
                return Math.Max(itemCalcWeight / (side * side), side / (itemCalcWeight / side));
            });
            return Math.Max(aspectRatio, 0);
        }
    }
}
