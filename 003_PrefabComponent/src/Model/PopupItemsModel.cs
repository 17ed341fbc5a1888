/*
 * Holds bindable settings for a popup that shows string items in rows and columns, with title and
 * selection keys, border sizing, spacing and a brush key; each field becomes a change-notifying
 * property through the toolkit's source generator, so the class must stay partial.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.Model
{
    public partial class PopupItemsModel : Base.BaseModel
    {
        [ObservableProperty]
        string titleKey;

        [ObservableProperty]
        string selectKey;

        [ObservableProperty]
        List<string> items;

        /// <summary>
        /// Defaults to 3 rows by 4 columns.
        /// </summary>
        [ObservableProperty]
        int rowNumber = 3;

        [ObservableProperty]
        int columnNumber = 4;

        [ObservableProperty]
        CornerRadius borderCornerRadius = new CornerRadius(2);

        [ObservableProperty]
        double borderWidth = 20;

        [ObservableProperty]
        double borderHeight = 20;

        [ObservableProperty]
        double layoutInterval = 10;

        [ObservableProperty]
        string mainContentBorderBrush = Privotec.UI.BrushKeys.L1;

        [ObservableProperty]
        Thickness titleMargin = new Thickness(8,8,0,0);

        /// <summary>
        /// Starts as an empty string, not null.
        /// </summary>
        [ObservableProperty] string cancelBtnResourceKey = string.Empty;
    }
}
