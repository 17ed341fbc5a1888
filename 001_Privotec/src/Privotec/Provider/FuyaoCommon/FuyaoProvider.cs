/*
 * Plugin entry point that assigns a new FuyaoDataProvider, bound to the given accessor, to that
 * accessor's DataProviders. A null accessor is ignored.
 */
using Privotec.Core.Interfaces.Interface.DataAccess;
using Privotec.Core.Interfaces.Interface.Plugin;

namespace Privotec.Provider.FuyaoCommon
{
    public class FuyaoProvider : IPluginLoader
    {
        public void Run(IDataAccessor accessor)
        {
            if (accessor != null)
            {
                accessor.DataProviders.FuyaoDataProvider = new FuyaoDataProvider(accessor);
            }
        }
    }
}
