using Privotec.UI.MVVM;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms.VisualStyles;

namespace PrefabComponent.Business.HotSectors
{
    /// <summary>
    /// Settings for the hot sectors panel. Type starts at 1 when nothing else sets it.
    /// </summary>
    internal class HotSectorSettingViewModel
    {
        public int Type { get; set; } = 1;
    }
}
