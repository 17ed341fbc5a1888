using Privotec.Context;
using Privotec.Core;
using Product.Voyager;
using System.Collections.Generic;

namespace Privotec.ContextImpl
{
    /// <summary>
    /// The terminal's page commands: the main screen opens a security's quotation page by sending
    /// the host the "switchcode" event, as the heat map's double-click does.
    /// </summary>
    internal class PageCommandImpl : IPageCommand, IPageNavigator
    {
        public IPageNavigator MainScreen => this;

        /// <summary>
        /// args["Security"] is the security to show; anything else sends nothing.
        /// </summary>
        public void GotoPage(PageLocations location, Dictionary<string, object> args)
        {
            if (location == PageLocations.QuotationPage && args != null && args.TryGetValue("Security", out var value) && value is Security security)
            {
                PrivotecContextImpl.GetInstance().EventService.InvokeEvnet("switchcode", new Dictionary<string, object>
                {
                    { "market", string.Format("{0}", security.Market.OldIdOrNewMarket) },
                    { "code", security.Code.ToString() },
                });
            }
        }
    }
}
