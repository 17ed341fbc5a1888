/*
 * Holds one setting, a limit-up type string with a preset default.
 */
using PrefabComponent.Interfaces;
using OxyPlot;
using PrefabComponent.Business;

namespace PrefabComponent.Business
{
    class LimitUpDataSettingViewModel
    {
        public string LimitUpType { get; set; } = "LimitUpData.FirstBoard";
    }

}
