/*
 * Builds a stock-table title bar. The left slot holds a title text taken from the theme strings,
 * and the right slot holds a preset icon button group. UpDataTitle asks the data accessor for a
 * stock's name and rewrites that title text, so the bar keeps one TitleTextViewModel for its whole
 * life.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI.TitleBar;
using PrefabComponent.ViewModel;
using PrefabComponent.ViewModel.TitleBar;
using Privotec.Core;
using Privotec.DataModel.Business;

namespace PrefabComponent.Components.AigcStockTableTitleBar
{
    /// <summary>
    /// Title bar of the stock table: the title, followed by the name of the linked stock, and the
    /// preset buttons (settings when a system menu is given).
    /// </summary>
    public partial class AigcStockTableTitleBarViewModel : BaseViewModel
    {
        /// <summary>
        /// Looks up the title in the theme strings, both at construction and on every update.
        /// </summary>
        private const string TitleKey = "AigcStockTable.Title";

        private readonly TitleTextViewModel _titleTextViewModel = new TitleTextViewModel();

        [ObservableProperty]
        private FlexibleTitleBarViewModel _flexibleTitleBarViewModel = new FlexibleTitleBarViewModel();

        public AigcStockTableTitleBarViewModel(IFrameMenuCreator systemMenu)
        {
            // Shows the plain title until UpDataTitle is first called.
            _titleTextViewModel.Model.Text = Privotec.UI.Theme.Strings[TitleKey];
            var titleTextComponent = new TitleTextComponent
            {
                DataContext = _titleTextViewModel,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
            };
            FlexibleTitleBarViewModel.SetSlotContent(SlotPosition.LeftMain, titleTextComponent, "TitleText");

            var presetIconButtonGroupViewModel = new PresetIconButtonGroupViewModel(systemMenu);
            if (systemMenu != null)
            {
                presetIconButtonGroupViewModel.ShowSettingsButton(null, false);
            }
            var iconButtonGroup = new IconButtonGroup { DataContext = presetIconButtonGroupViewModel };
            FlexibleTitleBarViewModel.SetSlotContent(SlotPosition.RightMain, iconButtonGroup, string.Empty);
        }

        /// <summary>
        /// Shows the title with the stock's name in full-width parentheses; without a valid stock
        /// or its name, the plain title.
        /// </summary>
        public async Task UpDataTitle(Security security)
        {
            var title = Privotec.UI.Theme.Strings[TitleKey];
            string name = null;
            // With a null or bad stock, or no data accessor, no request is made and name stays
            // null.
            if (!Security.IsNullOrBad(security) && DataAccessor != null)
            {
                var parameters = DataAccessor.ParameterFactory.Realtime.Create(security, new List<QuoteField> { QuoteFields.security_name });
                var response = await DataAccessor.RequestRealtimeDataAsync(parameters);
                // A null reply also leaves name null.
                name = response?.GetStringValue(security, QuoteFields.security_name);
            }
            // Example: for a name X the text becomes the title followed by （X）. An empty name
            // gives the title alone.
            _titleTextViewModel.Model.Text = string.IsNullOrEmpty(name) ? title : title + "（" + name + "）";
        }
    }
}
