/*
 * Extends the OxyPlot legend in two ways. RenderLegends first draws an optional free-standing Text
 * string, measured with the legend's actual font and placed through GetTextRectLeft from
 * TextPlacement, TextPosition and LegendMargin, and then lets the base class draw the usual
 * entries. LegendHitTest compares every series' IsVisible flag before and after the base hit test
 * and reports a changed series through OnLegendVisibleChange. Turning EnableLegendHitTest off
 * keeps legend clicks from reaching the base class.
 */
using System;
using System.Linq;
using OxyPlot;
using OxyPlot.Legends;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecLegend : Legend
    {
        public string Text { get; set; }

        public double TextRotation { get; set; }

        /// <summary>
        /// Computes the left edge of the Text rectangle. Outside placement measures side positions
        /// from PlotAndAxisArea, and top and bottom positions from PlotAndAxisArea or PlotArea
        /// depending on AllowUseFullExtent. Inside placement measures from PlotArea and applies the
        /// margin inward, except for centered positions. Within each branch the two switches cover
        /// disjoint position sets, so at most one assigns left.
        /// </summary>
        private double GetTextRectLeft(OxySize textSize, LegendPlacement placement, LegendPosition position, double margin)
        {
            var left = 0.0;
            if (placement == LegendPlacement.Outside)
            {
                switch (position)
                {
                    case LegendPosition.LeftTop:
                    case LegendPosition.LeftMiddle:
                    case LegendPosition.LeftBottom:
                        left = this.PlotModel.PlotAndAxisArea.Left - margin;
                        break;
                    case LegendPosition.RightTop:
                    case LegendPosition.RightMiddle:
                    case LegendPosition.RightBottom:
                        // Example: right edge 500, text width 80 and margin 8 give left 412, so
                        // the text ends 8 units short of the right edge.
                        left = this.PlotModel.PlotAndAxisArea.Right - textSize.Width - margin;
                        break;
                }
                var outRange = this.AllowUseFullExtent ? PlotModel.PlotAndAxisArea : PlotModel.PlotArea;
                switch (position)
                {
                    case LegendPosition.TopLeft:
                    case LegendPosition.BottomLeft:
                        left = outRange.Left;
                        break;
                    case LegendPosition.TopRight:
                    case LegendPosition.BottomRight:
                        left = outRange.Right - textSize.Width;
                        break;
                    case LegendPosition.TopCenter:
                    case LegendPosition.BottomCenter:
                        // Centers the text: left 0, right 400 and width 80 give (0 + 400 - 80) *
                        // 0.5 = 160.
                        left = (outRange.Left + outRange.Right - textSize.Width) * 0.5;
                        break;
                }
            }
            else
            {
                switch (position)
                {
                    case LegendPosition.LeftTop:
                    case LegendPosition.LeftMiddle:
                    case LegendPosition.LeftBottom:
                        left = this.PlotModel.PlotArea.Left + margin;
                        break;
                    case LegendPosition.RightTop:
                    case LegendPosition.RightMiddle:
                    case LegendPosition.RightBottom:
                        left = this.PlotModel.PlotArea.Right - textSize.Width - margin;
                        break;
                }
                switch (position)
                {
                    case LegendPosition.TopLeft:
                    case LegendPosition.BottomLeft:
                        left = this.PlotModel.PlotArea.Left + margin;
                        break;
                    case LegendPosition.TopRight:
                    case LegendPosition.BottomRight:
                        left = this.PlotModel.PlotArea.Right - textSize.Width - margin;
                        break;
                    case LegendPosition.TopCenter:
                    case LegendPosition.BottomCenter:
                        left = (this.PlotModel.PlotArea.Left + this.PlotModel.PlotArea.Right - textSize.Width) * 0.5;
                        break;
                }
            }
            return left;
        }

        public override void RenderLegends(IRenderContext rc)
        {
            if (!string.IsNullOrEmpty(this.Text))
            {
                var textSize = rc.MeasureText(this.Text, this.ActualFont, this.ActualFontSize, this.ActualFontWeight);
                // x holds the vertical offset of the text, not a horizontal one. It starts at
                // LegendPadding and grows by the title height when there is a title.
                var x = this.LegendPadding;
                var fontSize = double.IsNaN(LegendFontSize) ? PlotModel.DefaultFontSize : LegendFontSize;
                var titleFontSize = double.IsNaN(LegendTitleFontSize) ? fontSize : LegendTitleFontSize;

                if (!string.IsNullOrEmpty(this.LegendTitle))
                {
                    var desiredTitleSize = rc.MeasureMathText(
                LegendTitle,
                LegendTitleFont ?? PlotModel.DefaultFont,
                titleFontSize,
                LegendTitleFontWeight);
                    x += desiredTitleSize.Height;
                }
                var left = GetTextRectLeft(textSize, TextPlacement, TextPosition, LegendMargin);

                // The top sits half a text height below x. With padding 8, title height 14 and
                // text height 12, the top is at 8 + 14 + 6 = 28.
                var rect = new OxyRect(left, x + (textSize.Height / 2), textSize.Width, textSize.Height);

                // Drawn before base.RenderLegends, so the regular legend entries paint over the
                // text where they overlap.
                rc.DrawMathText(rect.TopLeft, this.Text, this.GetSelectableFillColor(this.ActualTextColor), this.ActualFont, this.ActualFontSize, this.ActualFontWeight, this.TextRotation);
            }
            base.RenderLegends(rc);
        }

        public LegendPlacement TextPlacement { set; get; } = LegendPlacement.Outside;


        public LegendPosition TextPosition { set; get; } = LegendPosition.RightTop;

        public Action<OxyPlot.Series.Series,bool> OnLegendVisibleChange { get; set; }
        protected override HitTestResult LegendHitTest(HitTestArguments args)
        {
            if(EnableLegendHitTest == false)
            {
                return null;
            }
            // Snapshot of the visibility flags in series order. The base hit test may toggle a
            // series, and the comparison below finds which one.
            var sourceVisibles = PlotModel.Series.Select(it => (it.IsVisible)).ToList();
            base.LegendHitTest(args);
            var endVisibles = PlotModel.Series.Select(it => (it.IsVisible)).ToList();
            if (!endVisibles.SequenceEqual(sourceVisibles))
            {
                var changeIndex = -1;
                for (int i = 0; i < endVisibles.Count; i++)
                {
                    // Keeps the last index that differs. For example, [true, true, true] becoming
                    // [true, false, true] yields index 1 and passes false to the callback.
                    changeIndex = endVisibles[i] != sourceVisibles[i] ? i : changeIndex;
                }
                if(changeIndex!=-1)
                    OnLegendVisibleChange?.Invoke(PlotModel.Series[changeIndex], endVisibles[changeIndex]);
            }
            // Whatever the base hit test found, null is returned.
            return null; 
        }

        public bool EnableLegendHitTest { get; set; } = true;
    }
}
