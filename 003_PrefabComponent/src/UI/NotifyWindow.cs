/*
 * Turns a NotifyWindowViewModel into a ready-to-show dialog window. It fills a NotifyBox from the
 * model's keys, then wraps it in a sized window centered on its owner with no max/min buttons and
 * no taskbar entry.
 */
#region

using System.Windows;
using Privotec.UI.Controls;
using PrefabComponent.ViewModel;

#endregion

namespace PrefabComponent.UI;

public class NotifyWindow
{
    public static PrivotecWindow MakeNotifyWindow(NotifyWindowViewModel viewModel)
    {
        var notifyBox = new NotifyBox();
        notifyBox.SetLeftButtonTextKey(viewModel.LeftButtonKey);
        notifyBox.SetRightButtonTextKey(viewModel.RightButtonKey);
        notifyBox.SetImageKey(viewModel.GeometryIconKey);
        notifyBox.SetMessageContent(viewModel.TipKey);
        // An owner that is null or hidden is replaced by the application's main window, so
        // centering still has a visible window to center on.
        var owner = viewModel.Owner?.IsVisible == true ? viewModel.Owner : Application.Current.MainWindow;

        var notifyWindow = new PrivotecWindow(false, false)
        {
            Owner = owner,
            Content = notifyBox,
            Width = viewModel.Width,
            Height = viewModel.Height,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };

        notifyWindow.Focus();
        notifyWindow.HideMaxAndMinBtn();
        // The title and logo are changed only after Loaded, when the caption bar parts exist.
        notifyWindow.Loaded += (sender, e) =>
        {
            notifyWindow.SetTitleContentByKey(viewModel.TitleKey);
            notifyWindow.CaptionBar.logo_image_box.Visibility = Visibility.Collapsed;
        };

        notifyWindow.ShowInTaskbar = false;
        return notifyWindow;
    }
}
