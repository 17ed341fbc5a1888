using Privotec.Core.Interfaces.Interface.DataAccess;

namespace Privotec.Core.Interfaces.Interface.Plugin
{
    public interface IPluginLoader
    {
        void Run(IDataAccessor accessor);
    }
}
