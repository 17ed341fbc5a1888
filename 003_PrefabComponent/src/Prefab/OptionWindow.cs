/*
 * Builds a child dialog that hosts an OptionSetting view and ties its buttons and the title-bar
 * close button to closing and confirmation. MakeOptionWindow sizes and titles the window from
 * OptionSettingViewModel and gives both the window and NotifyWinodViewModel the same owner. Save
 * and cancel callbacks close the window. The close button raises OptionChanged only when settings
 * changed and the user confirms in the notify dialog shown by ShowNotifyWindow. Closing the window
 * clears the view's DataContext.
 */
using Privotec.UI.Controls;
using PrefabComponent.UI;
using PrefabComponent.ViewModel;
using System.Windows;
namespace PrefabComponent.Prefab
{
    /// <summary>
    /// 选择窗口类 已经处理关闭逻辑的
    /// </summary>
    public class OptionWindow
    {
        /// <summary>
        /// 构建选择窗口
        /// </summary>
        /// <param name="ownerWindow"></param>
        /// <param name="optionWindowViewModel"></param>
        /// <returns></returns>
        public static Privotec.UI.Controls.PrivotecWindow MakeOptionWindow(Window ownerWindow, OptionWindowViewModel optionWindowViewModel)
        {
            var privotecWindow = new PrivotecWindow(true, false)
            {
                Width = optionWindowViewModel.OptionSettingViewModel.Width,
                Height = optionWindowViewModel.OptionSettingViewModel.Height,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            privotecWindow.SetTitleContentByKey(optionWindowViewModel.OptionSettingViewModel.TitleKey);
            privotecWindow.HideMaxAndMinBtn();
            privotecWindow.ShowInTaskbar = false;
            privotecWindow.Enable_close_window = true;
            privotecWindow.Owner = ownerWindow;
            var OptionSetting = new OptionSetting() { DataContext = optionWindowViewModel.OptionSettingViewModel };
            optionWindowViewModel.NotifyWinodViewModel.Owner = ownerWindow;
            privotecWindow.Content = OptionSetting;
            // Detaches the view model on close so the view keeps no reference to it.
            privotecWindow.Closed += (s, e) => { OptionSetting.DataContext = null; };


            //修改窗口关闭按键的时候 改变应该是　OK
            privotecWindow.Loaded += (s, e) =>
            {
                // Hooked in Loaded, once the window's chrome exists, instead of at construction.
                privotecWindow.CloseButton.Click += (a, b) =>
                {
                    if (OptionSetting.IsChanged)
                    {
                        if (ShowNotifyWindow(optionWindowViewModel.NotifyWinodViewModel))
                        {
                            // Only a confirmed change reaches OptionChanged; unchanged settings or
                            // a declined prompt close the window without notifying.
                            optionWindowViewModel.OptionSettingViewModel.OptionChanged?.Invoke(OptionSetting.GetAvailableItems(), OptionSetting.GetSelectedItems());
                        }
                    }
                };
            };

            // Closing through Close() does not raise CloseButton.Click, so this path skips the
            // change prompt above.
            OptionSetting.SaveCommend = () =>
            {
                privotecWindow.Close();
            };

            // Returns the notify dialog's answer to the view instead of closing.
            OptionSetting.CancleConfirmCommend = () => ShowNotifyWindow(optionWindowViewModel.NotifyWinodViewModel);

            OptionSetting.CancleAfterCommend = () => { privotecWindow.Close(); };

            return privotecWindow;
        }


        /// <summary>
        /// Shows the dialog modally and returns true only when DialogResult is true; false, or null
        /// from closing without a result, gives false.
        /// </summary>
        public static bool ShowNotifyWindow(ViewModel.NotifyWindowViewModel viewModel)
        {
            var NotifyWindow = UI.NotifyWindow.MakeNotifyWindow(viewModel);
            var IsOK = NotifyWindow.ShowDialog();
            NotifyWindow.Close();
            return IsOK.HasValue && IsOK.Value;
        }





    }
}
