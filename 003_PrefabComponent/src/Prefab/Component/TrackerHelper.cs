/*
 * Chooses the tracker hit for a series, or null if the series is null or no candidate qualifies.
 * When snapping or points-only, it first tries the nearest real data point within firesDistance
 * pixels. Unless points-only, it then tries the nearest interpolated point. That fallback is
 * distance-checked only when checkDistanceBetweenPoints is set.
 */
using OxyPlot;
using OxyPlot.Series;


namespace PrefabComponent.Prefab.Component
{
    static class TrackerHelper
    {
        public static TrackerHitResult GetNearestHit(
    Series series, ScreenPoint point, bool snap, bool pointsOnly,double firesDistance,bool checkDistanceBetweenPoints)
        {
            if (series == null)
            {
                return null;
            }

            // Passing false asks for the nearest actual data point, not a point on a segment.
            if (snap || pointsOnly)
            {
                var result = series.GetNearestPoint(point, false);
                if (ShouldTrackerOpen(result, point, firesDistance))
                {
                    return result;
                }
            }

            if (!pointsOnly)
            {
                var result = series.GetNearestPoint(point, true);
                // With the check off, any interpolated result is returned, including null.
                if (!checkDistanceBetweenPoints || ShouldTrackerOpen(result, point, firesDistance))
                {
                    return result;
                }
            }

            return null;
        }
        private static bool ShouldTrackerOpen(TrackerHitResult result, ScreenPoint point,double firesDistance)
        {
            // Distance is in screen pixels and strictly below firesDistance; a null result never
            // opens.
            return result != null && result.Position.DistanceTo(point) < firesDistance;
        }
    }
}
