/*
 * Saves the system, chart and per-device configuration singletons in turn through one static call.
 */
using Privotec.Sdk.Config;

namespace Privotec.Sdk.Config
{
    /// <summary>
    /// 配置统一管理
    /// </summary>
    public static class ConfigManager
    {
        public static void ConfigSave()
        {
            SystemConfig.Instance.Save();
            ChartConfig.Instance.Save();
            LocalSystemConfig.Current.Save();
        }
    }
}
