/*
 * Merges theme resource dictionaries into the running WPF application's resources, and lists the
 * pack URIs of the two default theme files a caller can pass in.
 */
using System;
using System.Windows;

namespace PrefabComponent.Resource
{
    public static class InitializeResource
    {
        //加载皮肤相关的资源
        public static void LoadResourceDictionary(Uri resourceUri)
        {
            // A null URI throws before the dictionary is built, so nothing is merged.
            if (resourceUri == null)
            {
                throw new ArgumentNullException(nameof(resourceUri));
            }
            var resource = new ResourceDictionary() { Source = resourceUri};
            System.Windows.Application.Current.Resources.MergedDictionaries.Add(resource);
        }

        public static void LoadResource()
        {

        }


        public static string[] AppDefaultStylePaths = new string[]{
            "pack://application:,,,/Garnonex.PrefabLibrary;component/Prefab/Resource/Themes/Theme.xaml",
            "pack://application:,,,/Garnonex.PrefabLibrary;component/Prefab/Resource/Themes/ThemeDrawings.xaml"
            };

    }
}
