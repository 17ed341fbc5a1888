/*
 * Builds a title bar at construction by filling the slots of a flexible title bar. A localized
 * title text goes into the left main slot, and a preset icon button group goes into the right main
 * slot. The system menu creator is passed to the button group's view model and may be null.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI.TitleBar;
using PrefabComponent.ViewModel;
using PrefabComponent.ViewModel.TitleBar;
using PresetBtnEventHandler = PrefabComponent.ViewModel.PresetIconButtonGroupViewModel.PresetBtnEventHandler;
namespace PrefabComponent.Components.AigcStockSelector.SubComponents
{
    public partial class TitleBarViewModel : BaseViewModel
    {
        [ObservableProperty]
        private FlexibleTitleBarViewModel _flexibleTitleBarViewModel = new FlexibleTitleBarViewModel();
        
        public TitleBarViewModel(IFrameMenuCreator systemMenu)
        {
            var titleTextViewModel = new TitleTextViewModel();
            // The title comes from the theme's string table under the StockSelector.Title key.
            titleTextViewModel.Model.Text = Privotec.UI.Theme.Strings["StockSelector.Title"];

            var titleTextComponent = new TitleTextComponent
            {
                DataContext = titleTextViewModel,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
            };
            FlexibleTitleBarViewModel.SetSlotContent(SlotPosition.LeftMain, titleTextComponent, "TitleText");

            var iconButtonGroup = new IconButtonGroup();
            var presetIconButtonGroupViewModel = new PresetIconButtonGroupViewModel(systemMenu);
            // ShowSettingsButton is called only when a system menu creator was supplied; when it
            // is null, the call is skipped.
            if (systemMenu != null)
            {
                presetIconButtonGroupViewModel.ShowSettingsButton(null, false);
            }

            iconButtonGroup.DataContext = presetIconButtonGroupViewModel;
            FlexibleTitleBarViewModel.SetSlotContent(SlotPosition.RightMain, iconButtonGroup, string.Empty);
        }
    }
}
