/*
 * Draws several rectangles as one annotation and hit-tests against where they were last drawn.
 * Each segment is given in data units, and each gets its own fill colour or the shared Fill.
 * Render turns the clipping area into data coordinates so that an infinite or NaN edge stretches
 * to the visible plot edge. It then transforms each segment to screen space, draws it and records
 * it in screenRectangle. HitTestOverride reads only that list, so hits can succeed only after a
 * render has filled it.
 */
using OxyPlot;
using OxyPlot.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrefabComponent.Prefab.Component
{
    public class MultiRectangleAnnotation : ShapeAnnotation
    {
        /// <summary>
        /// Segment bounds in data units; an edge set to infinity or NaN means "reach the clipped
        /// plot edge" on that side.
        /// </summary>
        public List<OxyRect> SegmentRect { get; set; } = new List<OxyRect>();
        /// <summary>
        /// Matched to SegmentRect by index; a segment with no colour at its index uses Fill
        /// instead.
        /// </summary>
        public List<OxyColor> SegmentFillColor { get; set; } = new List<OxyColor>();

        public MultiRectangleAnnotation()
        {
            this.TextRotation = 0;
            this.TextHorizontalAlignment = HorizontalAlignment.Center;
            this.TextVerticalAlignment = VerticalAlignment.Middle;
        }
        /// <summary>
        /// Screen-space rectangles from the latest Render, in SegmentRect order; rebuilt on every
        /// render.
        /// </summary>
        List<OxyRect> screenRectangle=new List<OxyRect>();
        /// <summary>
        /// Gets the transformed rectangle.
        /// </summary>
        /// <param name="rect">The rectangle.</param>
        /// <returns>The transformed rectangle.</returns>
        protected virtual OxyRect GetTransformRect(DataPoint dataPoint, DataPoint dataPoint2, OxyRect rect)
        {
            // Corners are normalised first, so a rectangle given with swapped corners still yields
            // proper min/max bounds.
            var x0 = Math.Min(rect.TopLeft.X, rect.BottomRight.X);
            var x1 = Math.Max(rect.TopLeft.X, rect.BottomRight.X);
            var y0 = Math.Min(rect.TopLeft.Y, rect.BottomRight.Y);
            var y1 = Math.Max(rect.TopLeft.Y, rect.BottomRight.Y);
            // Example: segment X from -infinity to 5 with visible data X 0..10 gives minX 0 and
            // maxX 5.
            var minX = double.IsNegativeInfinity(x0) || double.IsNaN(x0) ? Math.Min(dataPoint.X, dataPoint2.X) : x0;
            var maxX = double.IsPositiveInfinity(x1) || double.IsNaN(x1) ? Math.Max(dataPoint.X, dataPoint2.X) : x1;
            var minY = double.IsNegativeInfinity(y0) || double.IsNaN(y0) ? Math.Min(dataPoint.Y, dataPoint2.Y) : y0;
            var maxY = double.IsPositiveInfinity(y1) || double.IsNaN(y1) ? Math.Max(dataPoint.Y, dataPoint2.Y) : y1;
            // Transform maps data units to screen pixels; OxyRect built from the two corners
            // covers the area between them.
            return new OxyRect(this.Transform(minX, minY), this.Transform(maxX, maxY));
        }

        /// <summary>
        /// Renders the annotation.
        /// </summary>
        /// <param name="rc">The render context.</param>
        public override void Render(IRenderContext rc)
        {
            base.Render(rc);
            // The clipping rectangle is in screen pixels; inverting its corners gives the visible
            // data range, possibly in reversed order, which GetTransformRect handles with Min/Max.
            var clippingRect = this.GetClippingRect();

            var dataPoint = this.InverseTransform(clippingRect.TopLeft);
            var dataPoint2 = this.InverseTransform(clippingRect.BottomRight);
            // Cleared so hit tests never match rectangles from an earlier layout.
            screenRectangle.Clear();
            for (int i = 0; i < SegmentRect.Count; i++)
            {
                OxyRect transRect = GetTransformRect(dataPoint, dataPoint2, SegmentRect[i]);
                var fillColor = this.Fill;
                // Extra colours beyond SegmentRect.Count are ignored; missing ones fall back to
                // Fill.
                if (i < SegmentFillColor.Count)
                {
                    fillColor = SegmentFillColor[i];

                }
                //绘制堆叠矩形
                rc.DrawRectangle(transRect, this.GetSelectableFillColor(fillColor), this.GetSelectableColor(this.Stroke), this.StrokeThickness, this.EdgeRenderingMode.GetActual(EdgeRenderingMode.PreferSharpness));
                // Stored in screen space because HitTestArguments.Point is a screen point.
                screenRectangle.Add(transRect);

            }
        }

        protected override HitTestResult HitTestOverride(HitTestArguments args)
        {
            // Any containing segment counts as a hit, reported at the cursor point; returning null
            // tells the plot nothing was hit.
            if (screenRectangle.Any(it => it.Contains(args.Point)))
                return new HitTestResult(this, args.Point);
            else
                return null;
        }
    }
}
