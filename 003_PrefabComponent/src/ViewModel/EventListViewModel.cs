/*
 * Subclass of the timeline event list that adds a DispatcherTimer field for derived classes. It
 * keeps the base scroll and load-more behaviour, with an empty InvalidatePrefab.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using PrefabComponent.Base;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PrefabComponent.ViewModel
{
    public class EventListViewModel:TimelineEventListViewModel
    {
        protected DispatcherTimer _dispatcherTimer = new DispatcherTimer();
  
        public override void InvalidatePrefab()
        {
         
        }
    }
}
