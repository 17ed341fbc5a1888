using System;

namespace Privotec.Context
{
    /// <summary>
    /// Registry of the context's services: fixed instances, singleton types and resolvers.
    /// </summary>
    public interface IInterfaceFactory
    {
        T GetInterface<T>() where T : IPrivotecInterface;
        bool AddInterfaceInstance<T>(T iface) where T : IPrivotecInterface;
        bool AddInterfaceResolver<T>(Func<IPrivotecInterface> resolver) where T : IPrivotecInterface;
    }
}
