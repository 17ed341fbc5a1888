/*
 * Plugin entry point that assigns a TradeDateProvider, bound to the given accessor, to that
 * accessor's DataProviders. A null accessor leaves them unchanged.
 */
using Privotec.Core.Interfaces.Interface.DataAccess;
using Privotec.Core.Interfaces.Interface.Plugin;

namespace Privotec.Provider.TradeDate
{
    public class TradeDateLoader : IPluginLoader
    {
        public void Run(IDataAccessor accessor)
        {
            if (accessor != null)
            {
                accessor.DataProviders.TradeDateProvider = new TradeDateProvider(accessor);
            }
        }
    }
}
