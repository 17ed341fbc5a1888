/*
 * A plot model that raises PropertyChanged for the chart-level settings a view binds to: the
 * controller, the tracker style, and the tracker template looked up by name in application
 * resources. Controller is created on first read with hover tracking on, so IsHoverTrackEnabled
 * always has a controller to forward to. TrackerSourceFormatter turns a tracker hit into the data
 * shown in the tracker, and by default it returns an empty collection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using OxyPlot;

namespace PrefabComponent.Prefab.Component
{


    public class PrivotecPlotModel : PlotModel, INotifyPropertyChanged
    {
        private PrivotecPlotControler _controller;
        private PVTrackerStyleModel _trackerStyleModel = new PVTrackerStyleModel();
        private string _templateName = "DefaultChartTemplate";

        public Func<TrackerHitResult, object> TrackerSourceFormatter { set; get; } = (TrackerHitResult args) =>
        {
            return new ObservableCollection<TrackerDataSource>();
        };

        public PrivotecPlotModel() : base()
        {

        }
        public PVTrackerStyleModel TrackerStyleModel
        {
            set
            {
                _trackerStyleModel = value;
                RaiseOnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(TrackerStyleModel)));
            }
            get
            {
                return _trackerStyleModel;
            }
        }
        public PrivotecPlotControler Controller
        {
            set
            {
                _controller = value;
                RaiseOnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Controller)));
            }
            get
            {
                if (_controller == null)
                {
                    // Lazy default: a plain controller with hover tracking bound. Assigning null
                    // makes the next read create a fresh one.
                    _controller = new PrivotecPlotControler() { IsHoverTrackEnabled = true };
                }
                return _controller;
            }
        }

        public bool IsHoverTrackEnabled
        {
            set
            {
                PrivotecPlotControler controler = Controller;
                if (controler != null)
                {
                    controler.IsHoverTrackEnabled = value;
                    // The change is raised under Controller, because the setting itself lives on
                    // the controller.
                    RaiseOnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Controller)));
                }
            }
        }

        public PrivotecBarChartInfo BarChartInfo { get; set; }

        public string TrackerTemplateName
        {
            set
            {
                _templateName = value;
                // Notifies DefaultTrackerTemplate, the property bindings read, so they re-resolve
                // the template under the new name.
                RaiseOnPropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DefaultTrackerTemplate)));
            }
            get
            {
                return _templateName;
            }
        }

        public ControlTemplate DefaultTrackerTemplate
        {
            get
            {
                // TryFindResource yields null when no resource has that name, and a resource of
                // another type makes the cast throw.
                return (ControlTemplate)Application.Current.TryFindResource(TrackerTemplateName);
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaiseOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(sender, e);
        }

    }
}
