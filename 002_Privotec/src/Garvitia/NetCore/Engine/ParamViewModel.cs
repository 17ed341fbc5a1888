/*
 * Holds parameters for JSON persistence; opt-in serialization writes only the [JsonProperty]
 * members, and the auto-property setters raise no change notification.
 */
using Privotec.Core.MVVM;
using PrefabComponent.Plugin.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Windows;

namespace Garvitia.NetCore.Engine
{
    [JsonObject(MemberSerialization.OptIn)]
    class ParamViewModel : ViewModelBase
    {
        [JsonProperty]
        public int ChannelID { get; set; }

        [JsonProperty]
        public bool IsAutoAuction { get; set; }

        [JsonProperty]
        public int PluginGroupID { get; set; }

        /// <summary>
        /// Has no [JsonProperty], so it is skipped on save and load.
        /// </summary>
        public string PluginSetting { get; set; }

        [JsonProperty]
        public int TimeRangeIndex { get; set; }
    }
}
