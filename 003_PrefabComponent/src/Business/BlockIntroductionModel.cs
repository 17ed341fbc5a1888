/*
 * Observable display state for a block introduction panel; each private field gets a generated
 * public property whose setter raises change notification, so bound views update when the text,
 * highlight list or font sizes change.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.Business
{
    public partial class BlockIntroductionModel: ObservableObject
    {
        [ObservableProperty]
        private Thickness padding = new Thickness(8);

        [ObservableProperty]
        private  double titleFontSize;

        /// <summary>
        /// Assigning a new list raises notification, but adding to the existing list does not,
        /// since only the generated setter notifies.
        /// </summary>
        [ObservableProperty]
        private List<string> blockHighText = new List<string>();

        [ObservableProperty]
        private string highLightBrushKey;

        [ObservableProperty]
        private string blockFullText="";

        [ObservableProperty]
        private string leadingStockText;

        [ObservableProperty]
        private  double leadingStockFontSize;

        [ObservableProperty]
        private string blockIntroduction = string.Empty;

        [ObservableProperty]
        private double blockIntroductionFontSize;

        [ObservableProperty]
        private string badIntroduction = string.Empty;
        [ObservableProperty]
        private double stockTagFontSize;
    }
}
