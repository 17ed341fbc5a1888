/*
 * A linear axis that appends AxisUnit to every tick label and can draw a small open arrowhead at
 * its maximum end. FormatValueOverride builds a composite format string for each value, using
 * OxyPlot's Mantissa and Exponent functions when super-exponential format is on. Render draws the
 * normal axis first and then the arrowhead.
 */
using System;
using Privotec.UI;
using OxyPlot;
using OxyPlot.Axes;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecLinearAxis : LinearAxis
    {
        public string AxisUnit { get; set; } = string.Empty;

        /// <summary>
        /// AxisUnit becomes part of the composite format string, so any brace in it is read as
        /// format syntax.
        /// </summary>
        protected override string FormatValueOverride(double x)
        {
            // Zero takes the plain format below instead.
            if (UseSuperExponentialFormat && !x.Equals(0))
            {
                var exponent = Exponent.Invoke(x);
                var mantissa = Mantissa.Invoke(x);
                var formatString = "{0:" + StringFormat + "}·10^{{{1:0}}}" + AxisUnit;
                if (StringFormat == null)
                {
                    // With no StringFormat, 2500 gives mantissa 2.5 and exponent 3 and is shown as
                    // "2.5·10^{3}". A mantissa within 1e-6 of 1 shortens to "10^{3}". The tripled
                    // braces emit literal braces around the exponent.
                    formatString = (Math.Abs(mantissa - 1.0) < 1e-6 ? "10^{{{1:0}}}" : "{0}·10^{{{1:0}}}") + AxisUnit;
                        
                }
                            
                return string.Format(ActualCulture, formatString, mantissa, exponent);
            }

            var format = "{0:" + (ActualStringFormat ?? StringFormat ?? string.Empty) + "}" + AxisUnit;
            return string.Format(ActualCulture, format, x);
        }
        /// <summary>
        /// Whether an arrow is drawn at the maximum end of the axis.
        /// </summary>
        public bool ShowArrow { get; set; }

        public override void Render(IRenderContext rc, int pass)
        {
            base.Render(rc, pass);
            RenderArrow(rc, pass);
        }

        /// <summary>
        /// Draws in pass 1 alone, so the arrowhead appears once per render. Its colour is read from
        /// the theme's L2 brush on each draw.
        /// </summary>
        public virtual void RenderArrow(IRenderContext rc, int pass)
        {
            if (this.ShowArrow && pass == 1)
            {
                var arrowLength = 4.0;
                var arrowSize = 6.0;
                var dfColor = Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.L2].ToOxyColor();

                if (this.IsHorizontal())
                {
                    var x = this.Transform(this.ActualMaximum);
                    double y = this.ScreenMax.Y;
                    // The tip sits 4 units past the maximum's screen x. The back points lie 6
                    // above and 6 below that x, so the two lines form an open chevron along the
                    // axis.
                    var points = new[] { new ScreenPoint(x + (arrowLength / 2)+2, y), new ScreenPoint(x - (arrowLength / 2)+2, y - arrowSize), new ScreenPoint(x - (arrowLength / 2)+2, y + arrowSize) };
                    rc.DrawLine(
                        new[] { points[0], points[1] },
                        dfColor, 1, EdgeRenderingMode.PreferSharpness);
                    rc.DrawLine(
                        new[] { points[0], points[2] },
                        dfColor,
                         1, EdgeRenderingMode.PreferSharpness);
                }
                else
                {
                    var y = this.Transform(this.ActualMaximum);
                    var x = this.ScreenMin.X;

                    // The tip is at the maximum's screen y on the axis line at ScreenMin.X. The
                    // back points are 4 further down the screen and 6 to each side.
                    var points = new[] { new ScreenPoint(x, y), new ScreenPoint(x - arrowSize, y + arrowLength), new ScreenPoint(x + arrowSize, y + arrowLength) };
                    rc.DrawLine(
                        new[] { points[0], points[1] },
                       dfColor, 1, EdgeRenderingMode.PreferSharpness);
                    rc.DrawLine(
                        new[] {points[0], points[2] },
                       dfColor,
                       1, EdgeRenderingMode.PreferSharpness);
                }
            }
        }
    }
}
