/*
 * Acts as a minimal OxyPlot view inside WPF. When its DataContext changes, it attaches itself to
 * the new view model's plot model. Redraw requests are queued on the dispatcher, and OnRender
 * updates the model and renders it through PrivotecRenderContext over the element's full size.
 */
using System.Windows;
using System.Windows.Media;
using OxyPlot;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// Draws the plot model of the PrivotecSimpleChartViewModel in its DataContext, and again
    /// whenever the model asks to be replotted or the control is resized.
    /// </summary>
    public class PrivotecSimpleChart : FrameworkElement, IPlotView
    {
        private PlotModel _model;
        /// <summary>
        /// Starts true, so the first render also updates the model's data.
        /// </summary>
        private bool _updateData = true;

        public PrivotecSimpleChart()
        {
            DataContextChanged += (s, e) => Attach((e.NewValue as PrivotecSimpleChartViewModel)?.PlotModel);
            SizeChanged += (s, e) => InvalidateVisual();
        }

        public PlotModel ActualModel => _model;

        OxyPlot.Model IView.ActualModel => _model;

        public IController ActualController => null;

        public OxyRect ClientArea => new OxyRect(0, 0, ActualWidth, ActualHeight);

        public void InvalidatePlot(bool updateData = true)
        {
            // The flag is combined with OR, so a request without a data update cannot cancel a
            // pending one.
            _updateData |= updateData;
            // Queued on the dispatcher, so callers on other threads reach the UI thread.
            Dispatcher.InvokeAsync(InvalidateVisual);
        }

        public void HideTracker()
        {
        }

        public void ShowTracker(TrackerHitResult trackerHitResult)
        {
        }

        public void HideZoomRectangle()
        {
        }

        public void ShowZoomRectangle(OxyRect rectangle)
        {
        }

        public void SetCursorType(CursorType cursorType)
        {
        }

        public void SetClipboardText(string text)
        {
            // A null text is copied as an empty string.
            Clipboard.SetText(text ?? string.Empty);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // No model, or a zero size, means nothing is drawn.
            if (_model == null || ActualWidth <= 0 || ActualHeight <= 0)
            {
                return;
            }
            var plot = (IPlotModel)_model;
            plot.Update(_updateData);
            // Cleared after the update, so later renders caused only by resizing skip the data
            // update.
            _updateData = false;
            plot.Render(new PrivotecRenderContext(drawingContext, VisualTreeHelper.GetDpi(this).PixelsPerDip), ClientArea);
        }

        /// <summary>
        /// Receives null when the DataContext is not a PrivotecSimpleChartViewModel, leaving the
        /// chart blank. The old model is detached first so it stops sending redraws here.
        /// </summary>
        private void Attach(PlotModel model)
        {
            ((IPlotModel)_model)?.AttachPlotView(null);
            _model = model;
            ((IPlotModel)_model)?.AttachPlotView(this);
            InvalidatePlot(true);
        }
    }
}
