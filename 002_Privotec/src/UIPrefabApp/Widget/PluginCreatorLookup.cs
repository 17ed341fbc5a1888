using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrefabComponent.Plugin;

namespace UIPrefabApp.Widget
{
    /// <summary>
    /// Finds a panel's plug-in creator by its PluginID: the creators are the non-abstract
    /// subclasses of the generic creator base (CommonPluginCreator&lt;&gt;) in the assembly.
    /// </summary>
    internal sealed class PluginCreatorLookup
    {
        private static readonly Lazy<PluginCreatorLookup> _current = new Lazy<PluginCreatorLookup>(
            () => new PluginCreatorLookup(LoadableTypes(typeof(PluginCreatorLookup).Assembly), typeof(CommonPluginCreator<>)));

        private readonly Dictionary<string, object> _creators = new Dictionary<string, object>(StringComparer.Ordinal);

        /// <summary>
        /// The creators of this assembly.
        /// </summary>
        public static PluginCreatorLookup Current => _current.Value;

        /// <summary>
        /// Makes one creator of each creator type; a PluginID taken by an earlier creator keeps it.
        /// </summary>
        public PluginCreatorLookup(IEnumerable<Type> types, Type creatorBase)
        {
            foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && DerivesFrom(t, creatorBase)))
            {
                var creator = Activator.CreateInstance(type);
                var pluginId = (string)type.GetProperty("PluginID").GetValue(creator);
                if (!string.IsNullOrEmpty(pluginId))
                {
                    _creators.TryAdd(pluginId, creator);
                }
            }
        }

        /// <summary>
        /// The creator whose PluginID is this name, or null.
        /// </summary>
        public object Find(string pluginId)
        {
            return pluginId != null && _creators.TryGetValue(pluginId, out var creator) ? creator : null;
        }

        private static bool DerivesFrom(Type type, Type genericBase)
        {
            for (var t = type.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == genericBase)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The assembly's types; where some cannot load (their base assembly is missing), the rest.
        /// </summary>
        internal static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
