/*
 * Holds one integer Type setting, which starts at 1.
 */
using System;
using System.Runtime.CompilerServices;

namespace PrefabComponent.Business.HotSectors
{
    internal class HotSectorSettingViewModel
    {
        public int Type { get; set; } = 1;
    }
}
