using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using System;
using System.Windows;

namespace PrefabComponent.Plugin
{
    /// <summary>
    /// Provides a plugin that is mainly based on ViewModel-View component shell.
    /// </summary>
    /// <typeparam name="TViewModel">ViewModel type must inherit from BaseViewModel</typeparam>
    /// <typeparam name="TView">View type must inherit from BasePrefab</typeparam>
    internal class CommonViewModelPlugin<TViewModel, TView> : PluginBase, IDataFeedControl
        where TViewModel : BaseViewModel
        where TView : BasePrefab, new()
    {
        protected TViewModel ViewModel { get; set; }

        protected TView View { get; set; }

        /// <summary>
        /// The view model is created later by reflection with these three services, so every view
        /// model needs a matching public constructor.
        /// </summary>
        public CommonViewModelPlugin(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        { 
        }


        public override UIElement PluginContent => View;

        // When starting listening to security table data.
        public async void StartDataFeed()
        {
            // Null until InitPluginComponent runs, so a feed request before that does nothing.
            ViewModel?.Start();
        }

        // When you need to stop listening to security table data.
        public async void StopDataFeed()
        {
            ViewModel?.Stop();
        }

        /// <summary>
        /// The view must exist before its DataContext is set, and the view model before it is
        /// bound.
        /// </summary>
        public override void InitPluginComponent()
        {
            View = new TView();
            // Throws at run time if TViewModel has no public constructor taking these three
            // arguments in this order.
            ViewModel = (TViewModel)Activator.CreateInstance(typeof(TViewModel), PluginSetting, FrameMenuCreator, PluginMessageCenter);
            View.DataContext = ViewModel;
        }
    }
}
