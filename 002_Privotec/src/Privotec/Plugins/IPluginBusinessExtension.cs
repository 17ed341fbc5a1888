/*
 * Default implementations for plugin settings persistence. The path helpers build a per-plugin XML
 * file name, and the load, save and delete helpers act on a file path. The load, save and delete
 * helpers catch exceptions and report them to the APM statistics centre instead of throwing, so a
 * callers sees only null, a silent return or false.
 */
using Privotec.Plugin.Interface;
using System;
using System.IO;
using Privotec.Plugin.Settings;
using Privotec.Sdk.Apm;
using Privotec.Plugin.XMLSerialize;

namespace Privotec.Plugins
{
    public static class IPluginBusinessExtension
    {
        public static string DefaultGetSerializeSettingsFilePath(this IPluginBusiness pluginBusines)
        {
            // Example: PluginID "Chart" with no GUID gives "Settings.Chart.xml". With GUID "g1" it
            // gives "Settings.Chart.g1.xml", so several instances of one plugin keep separate
            // files.
            var relativeFilePath = string.IsNullOrEmpty(pluginBusines.PluginGuid) ? $"Settings.{pluginBusines.Director.PluginID}.xml" : $"Settings.{pluginBusines.Director.PluginID}.{pluginBusines.PluginGuid}.xml";
            string dllModulesCfgPath = UIPrefabApp.AppMain.g_host_user_dir;
            // Makes sure the user directory ends with a backslash before the path parts are
            // joined.
            if (!dllModulesCfgPath.EndsWith("\\"))
            {
                dllModulesCfgPath = dllModulesCfgPath + "\\";
            }
            // Result for the example: <user dir>\PluginSettings\Chart\Settings.Chart.xml.
            return Path.Combine(dllModulesCfgPath, "PluginSettings", pluginBusines.Director.PluginID, relativeFilePath);
        }

        public static string SystemDefaultGetSerializeSettingsFilePath(this IPluginBusiness pluginBusines)
        {
            var relativeFilePath = string.IsNullOrEmpty(pluginBusines.PluginGuid) ? $"Settings.{pluginBusines.Director.PluginID}.xml" : $"Settings.{pluginBusines.Director.PluginID}.{pluginBusines.PluginGuid}.xml";
            // Uses the same file name as the user-directory variant, but under a relative
            // "modules\CustomPageConfig\PluginSettings\<PluginID>" tree that is not tied to the
            // user directory.
            return Path.Combine(new string[]{
                        "modules", "CustomPageConfig", "PluginSettings",pluginBusines.Director.PluginID, relativeFilePath});
        }


        /// <summary>
        /// 默认加载插件配置文件方法
        /// </summary>
        public static PluginSettings DefaultTryLoadSettings(this IPluginBusiness pluginBusines, string pluginSettingFilePath)
        {
            // Stays null when the file is absent or parsing fails, so callers must handle null.
            PluginSettings settings = null;
            try
            {
                if (File.Exists(pluginSettingFilePath))
                {
                    // Reads the XML into the serializable form first, then converts it to the
                    // runtime PluginSettings.
                    settings = SerializationHelper.DeserializeXML<SerializedPluginSettings>(pluginSettingFilePath).ToSetting();
                }
            }
            catch (Exception ex)
            {
                StatisticApmCenter.Instance.GenerateWidgetApmInfo(new WidgetStatisticInfo() { WidgetName = pluginBusines.Director.PluginID, Business = "DefaultTryLoadSettings", Message = pluginBusines.PluginSettingFilePath }, ex);
            }
            return settings;
        }
        /// <summary>
        /// 默认保存插件配置文件方法
        /// </summary>
        public static void DefaultSaveSettings(this IPluginBusiness pluginBusines, PluginSettings settings)
        {
            try
            {
                // A null settings object writes nothing and leaves any existing file untouched.
                if (settings == null)
                {
                    return;
                }
                var fi = new FileInfo(pluginBusines.PluginSettingFilePath);
                // Creates missing parent folders first, because the serializer writes to the full
                // path and would fail in a new plugin folder.
                if (!Directory.Exists(fi.Directory.FullName))
                {
                    Directory.CreateDirectory(fi.Directory.FullName);
                }
                SerializationHelper.SerializeXML(new SerializedPluginSettings(settings), pluginBusines.PluginSettingFilePath);
            }
            catch (Exception ex)
            {
                StatisticApmCenter.Instance.GenerateWidgetApmInfo(new WidgetStatisticInfo() { WidgetName = pluginBusines.Director.PluginID, Business = "DefaultSaveSettings", Message = pluginBusines.PluginSettingFilePath }, ex);
            }
        }
        /// <summary>
        /// 默认删除插件配置文件方法
        /// 会直接删除插件配置文件
        /// </summary>
        public static bool DefaultDeleteSettings(this IPluginBusiness pluginBusines)
        {
            try
            {
                if (File.Exists(pluginBusines.PluginSettingFilePath))
                {
                    File.Delete(pluginBusines.PluginSettingFilePath);
                    // True only when a file existed and was removed. A missing file or a failed
                    // delete falls through to false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                StatisticApmCenter.Instance.GenerateWidgetApmInfo(new WidgetStatisticInfo() { WidgetName = pluginBusines.Director.PluginID, Business = "DefaultDeleteSettings", Message = pluginBusines.PluginSettingFilePath }, ex);
            }
            return false;
        }
    }
}
