using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.Util;
using Privotec.Context;
using Privotec.Core.Interfaces.Interface.DataAccess;

namespace PrefabComponent.Base
{
    /// <summary>
    /// Base of the panel and control view models: start and stop of the data feed, the plug-in
    /// settings text, and the hooks for theme, language and redraw.
    /// </summary>
    public abstract class BaseViewModel : ObservableObject
    {
        protected BaseViewModel()
        {
        }

        /// <summary>
        /// The plug-in form of the constructor: loads the settings text the plug-in was saved with.
        /// </summary>
        protected BaseViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            LoadConfig(pluginSetting?.PluginSetting);
        }

        /// <summary>
        /// The context handed over at start; the members below read from it and are null before.
        /// </summary>
        public IPrivotecContext PrivotecContext => PrivotecContextHelper.PrivotecContext;

        public IDataAccessor DataAccessor => PrivotecContext?.DataAccessor;

        public ILogger PrefabLogger => PrivotecContext?.GetInterface<ILogger>();

        public IPrivotecCbas PrivotecCbas => PrivotecContext?.GetInterface<IPrivotecCbas>();

        /// <summary>
        /// Starts the data feed; by default it runs StartAsync without waiting for it.
        /// </summary>
        public virtual void Start()
        {
            _ = StartAsync();
        }

        /// <summary>
        /// Stops the data feed; by default it runs StopAsync without waiting for it.
        /// </summary>
        public virtual void Stop()
        {
            _ = StopAsync();
        }

        public virtual Task StartAsync()
        {
            return Task.CompletedTask;
        }

        public virtual Task StopAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Restores the view model from the settings text; null or empty means defaults.
        /// </summary>
        public virtual void LoadConfig(string config)
        {
        }

        /// <summary>
        /// The settings text to keep for the plug-in; null when the view model has none.
        /// </summary>
        public virtual string SaveConfig()
        {
            return null;
        }

        public virtual void LanguageChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Asks the bound view to redraw from the current data.
        /// </summary>
        public virtual void InvalidatePrefab()
        {
        }

        public virtual void HandleThemeColorChanged()
        {
        }
    }
}
