using System;
using System.Collections.Generic;
using System.Windows;
using PrefabComponent.Resource;
using Privotec.UI;

namespace UIPrefabApp
{
    /// <summary>
    /// Start of the WPF side: the Application that later code reaches through
    /// Application.Current, the theme dictionaries and the language texts.
    /// </summary>
    public static class AppInit
    {
        private static readonly List<ResourceDictionary> _theme = new List<ResourceDictionary>();

        /// <summary>
        /// Must run on the host's UI (STA) thread. False when the resources cannot be loaded.
        /// </summary>
        public static bool Initialize()
        {
            try
            {
                if (Application.Current == null)
                {
                    new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                }
                InitTheme();
                PrivotecLanguageControler.Current.SetLanguage(LanguageType.zh_CN);
                return true;
            }
            catch (Exception ex)
            {
                Privotec.Core.Protocols.Logger.Error("AppInit.Initialize: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// (Re)loads the theme dictionaries (InitializeResource.AppDefaultStylePaths) into the
        /// application resources, each once. Before Initialize there is no Application: then
        /// nothing happens here and Initialize loads the theme.
        /// </summary>
        public static void InitTheme()
        {
            var resources = Application.Current?.Resources;
            if (resources == null)
            {
                return;
            }
            foreach (var dictionary in _theme)
            {
                resources.MergedDictionaries.Remove(dictionary);
            }
            _theme.Clear();
            foreach (var path in InitializeResource.AppDefaultStylePaths)
            {
                var dictionary = new ResourceDictionary { Source = new Uri(path) };
                resources.MergedDictionaries.Add(dictionary);
                _theme.Add(dictionary);
            }
        }
    }
}
