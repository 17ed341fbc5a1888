using System.Collections.Generic;
using Privotec.Context;
using Privotec.Core;

namespace UIPrefabApp
{
    /// <summary>
    /// The host's watch-list change, raised for the global event "SelfStockChaneged".
    /// </summary>
    public static partial class WidgetManager
    {
        public static event SelfStockChangedEventHandler SelfStockChanged;

        public static void RecvSelfStockChanged()
        {
            var eventArgs = new SelfStockChangedEventArgs
            {
                Added = new List<Security>(),
                Removed = new List<Security>(),
            };
            // Raised with empty Added and Removed lists, so handlers must reload the watchlist
            // themselves rather than read a delta.
            SelfStockChanged?.Invoke(null, eventArgs);
        }
    }
}
