/*
 * Finds the tracker point for a line series using horizontal screen distance only. GetNearestPoint
 * searches the smoothed curve when an interpolation algorithm is set. Otherwise it takes the
 * nearest actual point from GetNearestPointLocal and, when that finds nothing, falls back to
 * interpolating along the line. It then fills in the tracker text.
 */
using OxyPlot;
using OxyPlot.Series;
using CommunityToolkit.Mvvm.Messaging;
using PrefabComponent.Interface;
using PrefabComponent.Util.Style;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecLineSeries : LineSeries
    {
        public override TrackerHitResult GetNearestPoint(ScreenPoint point, bool interpolate)
        {
            // When interpolating, an invisible or zero-thickness line, or a series that disallows
            // interpolation, yields no hit.
            if (interpolate)
            {
                if (this.ActualColor.IsInvisible() || this.StrokeThickness.Equals(0))
                {
                    // Return if line series is not rendered
                    return null;
                }

                if (!this.CanTrackerInterpolatePoints)
                {
                    // Return if interpolation should be performed
                    return null;
                }
            }

            // With smoothing enabled, the search runs over the smoothed points and returns
            // immediately, so the local nearest-point search is not used.
            if (interpolate && this.InterpolationAlgorithm != null)
            {
                var tr = this.GetNearestInterpolatedPointInternal(this.SmoothedPoints, point);
                if (tr != null)
                {
                    // Placeholders {0} to {4} receive the series title, the X axis title (or "X"),
                    // the X value, the Y axis title (or "Y") and the Y value, in that order.
                    tr.Text = StringHelper.Format(
                        this.ActualCulture,
                        this.TrackerFormatString,
                        tr.Item,
                        this.Title,
                        this.XAxis.Title ?? "X",
                        this.XAxis.GetValue(tr.DataPoint.X),
                        this.YAxis.Title ?? "Y",
                        this.YAxis.GetValue(tr.DataPoint.Y));
                }

                return tr;
            }

            if (interpolate && !this.CanTrackerInterpolatePoints)
            {
                return null;
            }

            TrackerHitResult result = null;
            if (result == null)
            {
                result = this.GetNearestPointLocal(this.ActualPoints, 0, point);
            }

            if (result == null && interpolate)
            {
                // if no points within reach of the cursor, search for interpolated points on the entire continuous line
                result = this.GetNearestInterpolatedPointInternal(this.ActualPoints, 0, point);
            }

            if (result != null)
            {
                // Same placeholder order as the smoothed branch, applied to whichever point was
                // found.
                result.Text = StringHelper.Format(
                    this.ActualCulture,
                    this.TrackerFormatString,
                    result.Item,
                    this.Title,
                    this.XAxis.Title ?? "X",
                    this.XAxis.GetValue(result.DataPoint.X),
                    this.YAxis.Title ?? "Y",
                    this.YAxis.GetValue(result.DataPoint.Y));
            }

            return result;
        }

        /// <summary>
        /// Scans the points from startIdx and keeps the one whose screen X is closest to the
        /// cursor, ignoring vertical distance, so the tracker follows the cursor's column.
        /// </summary>
        protected TrackerHitResult GetNearestPointLocal(IEnumerable<DataPoint> points, int startIdx, ScreenPoint point)
        {
            var nearestScreenPoint = new ScreenPoint();
            var nearestDataPoint = new DataPoint();
            double nearestIndex = -1;
            double minDistance = double.MaxValue;
            var i = startIdx;
            foreach (var item in points.Skip(startIdx))
            {
                if (!this.IsValidPoint(item))
                {
                    // Invalid points still advance the counter, so the index stays the position in
                    // the full point list.
                    i++;
                    continue;
                }

                var screenPoint = this.Transform(item.X, item.Y);
                double distance = Math.Abs(screenPoint.X - point.X);
                // The strict comparison keeps the earlier point on ties, e.g. of two points 3
                // pixels to the left and right of the cursor, the one listed first wins.
                if (distance < minDistance)
                {
                    nearestDataPoint = item;
                    nearestScreenPoint = screenPoint;
                    minDistance = distance;
                    nearestIndex = i;
                }
                i++;
            }

            // minDistance still at MaxValue means no valid point was seen.
            if (minDistance < double.MaxValue)
            {
                // The index is held as a double for TrackerHitResult.Index and rounded back to an
                // int for GetItem.
                object item2 = this.GetItem((int)Math.Round(nearestIndex));
                return new TrackerHitResult
                {
                    Series = this,
                    DataPoint = nearestDataPoint,
                    Position = nearestScreenPoint,
                    Item = item2,
                    Index = nearestIndex
                };
            }

            return null;
        }
    }
}
