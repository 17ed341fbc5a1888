/*
 * Builds a standalone heat map of one fixed block, Blocks.ths_hszs_bk, and sends node
 * double-clicks to the host as security switches. Nothing is kept between calls: each Create makes
 * a new view model and HeatMap and attaches the static click handler to it. The returned element
 * is never null.
 */
using System.Windows;
using System.Windows.Media;
using PrefabComponent;
using PrefabComponent.Business;
using PrefabComponent.Model;
using PrefabComponent.UI;
using Privotec.Core;
using Privotec.DataModel.Business;

namespace UIPrefabApp.Widget
{
    public static class IndexTreeWidget
    {
        public static UIElement? Create()
        {
            var viewModel = new IndexTreeViewModel(null, null, null);
            HeatMap heatMap = new HeatMap()
            {
                Background = Brushes.Black
            };
            Block target = Blocks.ths_hszs_bk;
            viewModel.NodeClicked += ViewModel_NodeClicked;
            viewModel.SetBlock(target);
            heatMap.DataContext = viewModel;
            return heatMap;
        }
        private static void ViewModel_NodeClicked(TreeMapNodeCommandParameter obj)
        {
            string extension = obj.ItemData.Extension;
            // Only DoubleClick is handled; every other click type falls through the switch and
            // does nothing.
            switch (obj.ClickType)
            {
                case TreeMapNodeClickType.DoubleClick:
                    {
                        // The node's Extension is parsed as a security, and nodes with an empty
                        // Extension are ignored.
                        if (!string.IsNullOrEmpty(extension))
                        {
                            // string.Format later writes a null market id as an empty string,
                            // which matches the ?? "" used in the controllers.
                            Security sec = Security.FromString(extension);
                            // This event carries the market (old id or name) and has no widget_handle
                            // entry, unlike the controllers' "switchcode" calls.
                            AppMain.Services.EventService.InvokeEvnet("switchcode", new System.Collections.Generic.Dictionary<string, object>()
                                {
                                    { "market",string.Format("{0}",sec.Market.OldIdOrNewMarket)},
                                    { "code",sec.Code.ToString()},
                                });
                        }
                        break;
                    }
            }
        }
    }

}
