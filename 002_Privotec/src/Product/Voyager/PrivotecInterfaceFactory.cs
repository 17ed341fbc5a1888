/*
 * Thread-safe registry that resolves interface types to implementations. GetInterface tries three
 * places in order: cached instances, then registered singleton types that are built once and
 * cached, then resolver delegates that run on every call. RegisterInterfaces must run before
 * lookups that depend on it. An unknown type yields default.
 */
using Privotec.Context;
using Privotec.Util;
using System;
using System.Collections.Concurrent;

namespace Product.Voyager
{
    class PrivotecInterfaceFactory : Singleton<PrivotecInterfaceFactory>, IInterfaceFactory
    {
        /// <summary>
        /// Instances already made, keyed by the requested interface type. This holds explicit
        /// registrations and singletons built on demand.
        /// </summary>
        private ConcurrentDictionary<Type, IPrivotecInterface> _interfaces = new ConcurrentDictionary<Type, IPrivotecInterface>();
        private ConcurrentDictionary<Type, Func<IPrivotecInterface>> _interfacesFactory = new ConcurrentDictionary<Type, Func<IPrivotecInterface>>();
        /// <summary>
        /// Maps an interface to a concrete type with a parameterless constructor.
        /// </summary>
        private ConcurrentDictionary<Type, Type> _interfacesSingleTypes = new ConcurrentDictionary<Type, Type>();

        /// <summary>
        /// Creates the adapter on first use and names its log file after this assembly.
        /// </summary>
        private readonly Lazy<LoggerAbility> _loggerAbility = new Lazy<LoggerAbility>(() => new LoggerAbility(typeof(LoggerAbility).Assembly.GetName().Name));

        private PrivotecInterfaceFactory() { }

        public void RegisterInterfaces()
        {
            AddInterfaceResolver<ILogger>(() =>
            {
                return Privotec.Context.Logger.GetInstance();
            });
            // The unqualified ILogger and Privotec.Core.Interfaces.ILogger are separate keys. The
            // Lazy makes this resolver return the same adapter every time.
            AddInterfaceResolver<Privotec.Core.Interfaces.ILogger>(() => _loggerAbility.Value);
            AddInterfaceSingleton<IPageCommand, Privotec.ContextImpl.PageCommandImpl>();
        }

        public T GetInterface<T>() where T : IPrivotecInterface
        {
            IPrivotecInterface @interface;
            _interfaces.TryGetValue(typeof(T), out @interface);
            // A missing entry leaves the variable null, and `is T` is false for null, so the
            // lookup moves on.
            if (@interface is T) return (T)@interface;

            Type type;
            _interfacesSingleTypes.TryGetValue(typeof(T), out type);
            if (null != type)
            {
                var obj = Activator.CreateInstance(type);
                if (obj is T)
                {
                    var result = (T)obj;
                    // Caches the new object so later calls hit the first branch. If the key is
                    // already present, TryAdd just returns false.
                    _interfaces.TryAdd(typeof(T), result);
                    return result;
                }
                // Once a singleton type is registered, resolver delegates are never consulted for
                // that key.
                return default(T);
            }

            Func<IPrivotecInterface> factory;
            _interfacesFactory.TryGetValue(typeof(T), out factory);
            if (factory != null)
            {
                // The resolver's result is not cached, so whether callers share one object depends
                // on the resolver itself.
                var res = factory();
                if (res is T)
                {
                    return (T)res;
                }
                else
                {
                    return default(T);
                }
            }

            return default(T);
        }

        public bool AddInterfaceInstance<T>(T iface) where T : IPrivotecInterface
        {
            // Each Add method uses TryAdd: the first registration for a key wins, and later ones
            // return false.
            return _interfaces.TryAdd(typeof(T), iface);
        }

        public bool AddInterfaceResolver<T>(Func<IPrivotecInterface> resolver) where T : IPrivotecInterface
        {
            return _interfacesFactory.TryAdd(typeof(T), resolver);
        }

        public bool AddInterfaceSingleton<T, TImpl>() where T : IPrivotecInterface where TImpl : T, new()
        {
            return _interfacesSingleTypes.TryAdd(typeof(T), typeof(TImpl));
        }
    }
}
