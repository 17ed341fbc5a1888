/*
 * A hover tracker that picks the nearest series again on every mouse move, rather than keeping the
 * one found at the start. Started runs the base setup and then Delta. Delta shows the nearest hit
 * in that series and raises the model's TrackerChanged, but only while the pointer is inside the
 * plot area.
 */
using OxyPlot;
using OxyPlot.Series;
using System;

namespace PrefabComponent.Prefab.Component
{

    public class PrivotecTrackerManipulator : TrackerManipulator
    {
        private Series currentSeries;

        public PrivotecTrackerManipulator(IPlotView plotView) : base(plotView)
        {
        }

        public override void Started(OxyMouseEventArgs e)
        {
            base.Started(e);
            this.currentSeries = this.PlotView.ActualModel?.GetSeriesFromPoint(e.Position, FiresDistance);
            this.Delta(e);
        }

        public override void Delta(OxyMouseEventArgs e)
        {
            e.Handled = true;
            this.currentSeries = this.PlotView.ActualModel?.GetSeriesFromPoint(e.Position, this.FiresDistance);
            if (this.currentSeries == null)
            {
                // When no series is under the pointer, the tracker stays visible if
                // LockToInitialSeries is set and is hidden otherwise.
                if (!this.LockToInitialSeries)
                {
                    this.PlotView.HideTracker();
                }

                return;
            }

            var pm = this.PlotView.ActualModel;
            if (pm == null)
            {
                return;
            }

            // don't display it if isn't inside the plotting area

            var area = pm.PlotArea;
            // Outside the plot area the method returns without hiding anything, so the last
            // tracker stays on screen.
            if(!area.Contains(e.Position.X,e.Position.Y))
            {
                return;
            }
            TrackerHitResult result = TrackerHelper.GetNearestHit (
                this.currentSeries,
                e.Position,
                this.Snap,
                this.PointsOnly,
                this.FiresDistance,
                this.CheckDistanceBetweenPoints
            );


            if (result != null)
            {
                result.PlotModel = this.PlotView.ActualModel;
                this.PlotView.ShowTracker(result);
                this.PlotView.ActualModel.RaiseTrackerChanged(result);
            }
        }
    }
}
