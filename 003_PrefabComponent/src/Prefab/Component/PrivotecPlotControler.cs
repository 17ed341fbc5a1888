/*
 * An input controller whose bindings come from two setters. IsHoverTrackEnabled attaches or
 * removes a mouse-enter hover tracker, and IsZoomEnabled attaches or removes wheel zoom.
 */
using OxyPlot;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecPlotControler : ControllerBase, IPlotController
    {
        public bool Snap { get; set; } = true;

        public bool LockToInitialSeries { get; set; } = true;

        public PrivotecPlotControler()
        {

        }

        public bool PointsOnly { get; set; }

        public bool IsHoverTrackEnabled
        {
            set
            {
                if (value)
                {
                    var command = new DelegatePlotCommand<OxyMouseEventArgs>(
                        (view, controller, args) =>
                        {
                            // Snap, LockToInitialSeries and PointsOnly are read when the mouse
                            // enters, so later changes apply from the next hover. A FiresDistance
                            // of double.MaxValue lets any distance count for the tracker.
                            controller.AddHoverManipulator(
                                view,
                                new PrivotecTrackerManipulator(view) { LockToInitialSeries = LockToInitialSeries, Snap = Snap, PointsOnly = PointsOnly, FiresDistance=double.MaxValue},
                                args);
                        }
                    );
                    this.BindMouseEnter(command); 
                }
                else
                {
                    this.UnbindMouseEnter();
                }
            }
        }

        public bool IsZoomEnabled
        {
            set
            {
                if (value)
                {
                    this.BindMouseWheel(PlotCommands.ZoomWheel);
                }
                else
                {
                    // Removes every mouse wheel binding, not just the zoom one.
                    this.UnbindMouseWheel();
                }
            }
        }
    }
}
