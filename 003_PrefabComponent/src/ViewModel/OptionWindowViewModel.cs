/*
 * Pairs an option-settings model with a prompt-dialog model so one window can bind to both.
 */
using System.Windows;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    public class OptionWindowViewModel : BaseViewModel
    {
        public OptionWindowViewModel()
        {

        }
        /// <summary>
        /// Both child models are created once, along with this object, and cannot be replaced.
        /// </summary>
        public OptionSettingViewModel OptionSettingViewModel { get; } = new OptionSettingViewModel();
        public NotifyWindowViewModel NotifyWinodViewModel { get; } = new NotifyWindowViewModel();
    }
}
