/*
 * Lets OxyPlot draw into a WPF DrawingContext by turning each OxyPlot call into WPF geometry,
 * brushes, pens and formatted text. OxyPlot colours become brushes or pens only when visible, so
 * invisible fills and strokes draw nothing. Clips and text transforms are pushed on the
 * DrawingContext and popped in matching pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using OxyPlot;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// Draws an OxyPlot plot into a WPF DrawingContext: lines, polygons, ellipses, text and clips.
    /// </summary>
    public class PrivotecRenderContext : RenderContextBase
    {
        /// <summary>
        /// The DrawingContext of the current OnRender pass; a new instance of this class is created
        /// for each pass.
        /// </summary>
        private readonly DrawingContext _dc;
        /// <summary>
        /// Passed to every FormattedText so text is sized correctly for the monitor's DPI.
        /// </summary>
        private readonly double _pixelsPerDip;
        /// <summary>
        /// Number of clips pushed and not yet popped, reported to OxyPlot through ClipCount.
        /// </summary>
        private int _clipCount;

        public PrivotecRenderContext(DrawingContext dc, double pixelsPerDip)
        {
            _dc = dc;
            _pixelsPerDip = pixelsPerDip;
            // Tells OxyPlot the output is a screen.
            RendersToScreen = true;
        }

        public override void DrawEllipse(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode)
        {
            // The OxyRect bounds the ellipse, so its centre becomes the WPF centre and half its
            // width and height become the radii.
            _dc.DrawEllipse(ToBrush(fill), ToPen(stroke, thickness, null, LineJoin.Miter), new Point(rect.Center.X, rect.Center.Y), rect.Width / 2, rect.Height / 2);
        }

        public override void DrawLine(IList<ScreenPoint> points, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin)
        {
            var pen = ToPen(stroke, thickness, dashArray, lineJoin);
            // The pen is null when the stroke colour is invisible or the thickness is zero or
            // less; in that case, or with fewer than two points, no line is drawn.
            if (pen != null && points.Count > 1)
            {
                _dc.DrawGeometry(null, pen, ToGeometry(points, false));
            }
        }

        public override void DrawPolygon(IList<ScreenPoint> points, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode, double[] dashArray, LineJoin lineJoin)
        {
            // At least two points are needed, because ToGeometry starts at the first point; a null
            // brush or null pen only leaves out the fill or the outline.
            if (points.Count > 1)
            {
                _dc.DrawGeometry(ToBrush(fill), ToPen(stroke, thickness, dashArray, lineJoin), ToGeometry(points, true));
            }
        }

        public override void DrawRectangle(OxyRect rect, OxyColor fill, OxyColor stroke, double thickness, EdgeRenderingMode edgeRenderingMode)
        {
            _dc.DrawRectangle(ToBrush(fill), ToPen(stroke, thickness, null, LineJoin.Miter), new Rect(rect.Left, rect.Top, rect.Width, rect.Height));
        }

        public override void DrawText(ScreenPoint p, string text, OxyColor fill, string fontFamily, double fontSize, double fontWeight, double rotation, OxyPlot.HorizontalAlignment halign, OxyPlot.VerticalAlignment valign, OxySize? maxSize)
        {
            // Empty text and invisible colours are skipped before any FormattedText is built.
            if (string.IsNullOrEmpty(text) || !fill.IsVisible())
            {
                return;
            }
            var formatted = Format(text, fontFamily, fontSize, fontWeight, ToBrush(fill));
            // Shifts the text so the anchor sits where the alignment asks; for example, 80 pixels
            // wide and centred gives dx of minus 40.
            var dx = halign == OxyPlot.HorizontalAlignment.Center ? -formatted.Width / 2 : halign == OxyPlot.HorizontalAlignment.Right ? -formatted.Width : 0;
            var dy = valign == OxyPlot.VerticalAlignment.Middle ? -formatted.Height / 2 : valign == OxyPlot.VerticalAlignment.Bottom ? -formatted.Height : 0;
            // Translating first and then rotating turns the text about the anchor point rather
            // than the origin; the two Pops undo both transforms in reverse order.
            _dc.PushTransform(new TranslateTransform(p.X, p.Y));
            _dc.PushTransform(new RotateTransform(rotation));
            _dc.DrawText(formatted, new Point(dx, dy));
            _dc.Pop();
            _dc.Pop();
        }

        public override OxySize MeasureText(string text, string fontFamily, double fontSize, double fontWeight)
        {
            if (string.IsNullOrEmpty(text))
            {
                return OxySize.Empty;
            }
            // The brush does not change the measured size, so any colour works here.
            var formatted = Format(text, fontFamily, fontSize, fontWeight, Brushes.Black);
            return new OxySize(formatted.Width, formatted.Height);
        }

        public override int ClipCount => _clipCount;

        public override void PushClip(OxyRect clippingRectangle)
        {
            _dc.PushClip(new RectangleGeometry(new Rect(clippingRectangle.Left, clippingRectangle.Top, clippingRectangle.Width, clippingRectangle.Height)));
            _clipCount++;
        }

        public override void PopClip()
        {
            _dc.Pop();
            _clipCount--;
        }

        private FormattedText Format(string text, string fontFamily, double fontSize, double fontWeight, Brush brush)
        {
            // The font family falls back to Segoe UI, and the weight is clamped to 1 through 999,
            // the range FromOpenTypeWeight accepts.
            var typeface = new Typeface(new FontFamily(fontFamily ?? "Segoe UI"), FontStyles.Normal, FontWeight.FromOpenTypeWeight((int)Math.Clamp(fontWeight, 1, 999)), FontStretches.Normal);
            // A font size of zero or less falls back to 12.
            return new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, fontSize > 0 ? fontSize : 12, brush, _pixelsPerDip);
        }

        private static Geometry ToGeometry(IList<ScreenPoint> points, bool closed)
        {
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                // The closed flag sets both whether the figure is filled and whether it is closed,
                // so polylines stay open and unfilled.
                context.BeginFigure(new Point(points[0].X, points[0].Y), closed, closed);
                context.PolyLineTo(points.Skip(1).Select(p => new Point(p.X, p.Y)).ToList(), true, false);
            }
            // Freezing makes the geometry read-only, so WPF can use it without tracking changes.
            geometry.Freeze();
            return geometry;
        }

        private static Brush ToBrush(OxyColor color)
        {
            return color.IsVisible() ? new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B)) : null;
        }

        private static Pen ToPen(OxyColor color, double thickness, double[] dashArray, LineJoin lineJoin)
        {
            if (!color.IsVisible() || thickness <= 0)
            {
                return null;
            }
            var pen = new Pen(ToBrush(color), thickness)
            {
                LineJoin = lineJoin == LineJoin.Round ? PenLineJoin.Round : lineJoin == LineJoin.Bevel ? PenLineJoin.Bevel : PenLineJoin.Miter
            };
            if (dashArray != null)
            {
                // WPF measures dash lengths in multiples of the pen thickness, while OxyPlot gives
                // absolute lengths; for example, a dash of 6 with thickness 2 becomes 3.
                pen.DashStyle = new DashStyle(dashArray.Select(d => d / thickness), 0);
            }
            return pen;
        }
    }
}
