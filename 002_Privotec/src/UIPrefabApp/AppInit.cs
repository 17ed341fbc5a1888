using System;
using System.Windows;
using Privotec.UI;

namespace UIPrefabApp
{
    /// <summary>
    /// Start of the WPF side: the Application that later code reaches through
    /// Application.Current, the theme dictionary and the language texts.
    /// </summary>
    public static class AppInit
    {
        private const string ThemeUri = "pack://application:,,,/Garnonex.PrefabLibrary;component/002_Privotec/src/Privotec/UI/Themes/PrivotecTheme.xaml";

        private static ResourceDictionary _theme;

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
        /// (Re)loads the theme dictionary for AppMain.g_app_theme into the application resources.
        /// The library ships one theme dictionary. Before Initialize there is no Application:
        /// then nothing happens here and Initialize loads the theme.
        /// </summary>
        public static void InitTheme()
        {
            var resources = Application.Current?.Resources;
            if (resources == null)
            {
                return;
            }
            if (_theme != null)
            {
                resources.MergedDictionaries.Remove(_theme);
            }
            _theme = new ResourceDictionary { Source = new Uri(ThemeUri) };
            resources.MergedDictionaries.Add(_theme);
        }
    }
}
