/*
 * Builds a non-resizable dialog window that hosts the indicator create/edit view. The caller's
 * view model supplies the DataContext, the size and the mode. The window is owned by and centred
 * over the application's main window and is kept out of the taskbar. Once the window loads, its
 * title resource key is chosen from the create or modify table using the view model's Type. The
 * caption logo is also hidden at that point. The window is returned unshown, so the caller decides
 * how to display it.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Components.AigcCreateIndicatorDialog;
using System.Collections.Generic;
using System.Windows;

namespace PrefabComponent.UI;

public class AigcCreateIndicatorWindow
{
    /// <summary>
    /// Maps the view model's Type to a title resource key: 0 for a strategy and 1 for an indicator.
    /// </summary>
    private static readonly Dictionary<int, string> ModifyTitle = new()
    {
        { 0, "BackText.ModifyStragyte" },
        { 1, "BackText.ModifyIndicator" }
    };

    private static readonly Dictionary<int, string> CreateTitle = new()
    {
        { 0, "BackText.CreateStragyte" },
        { 1, "BackText.CreateIndicator" }
    };
    public static PrivotecWindow MakeEditWindow(AigcCreateIndicatorDialogViewModel editWindowViewModel)
    {
        AigcCreateIndicatorDialogView editView = new AigcCreateIndicatorDialogView
        {
            DataContext = editWindowViewModel
        };
        // The two false arguments are passed to the window's constructor as given; they are
        // separate from the max/min buttons hidden below.
        PrivotecWindow editWindow = new PrivotecWindow(false, false)
        {
            Content = editView,
            Owner = Application.Current.MainWindow,
            Width = editWindowViewModel.Width,
            Height = editWindowViewModel.Height,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        editWindow.Focus();
        editWindow.HideMaxAndMinBtn();
        // Title and logo are set in Loaded, after the caption bar's template parts exist.
        editWindow.Loaded += (sender, args) =>
        {
            if (editWindowViewModel.IsCreate)
            {
                // A Type missing from the table, for example 2, leaves the title at its default.
                if (CreateTitle.TryGetValue(editWindowViewModel.Type, out string? createTitle))
                {
                    editWindow.SetTitleContentByKey(createTitle);
                }
            }
            else
            {
                if (ModifyTitle.TryGetValue(editWindowViewModel.Type, out string? modifyTitle))
                {
                    editWindow.SetTitleContentByKey(modifyTitle);
                }
            }
            editWindow.CaptionBar.logo_image_box.Visibility = Visibility.Collapsed;
        };
        // Together with Owner, this makes the dialog behave as a child of the main window rather
        // than a separate taskbar entry.
        editWindow.ShowInTaskbar = false;
        return editWindow;
    }
}
