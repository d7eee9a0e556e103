using System;
using System.Collections.Generic;

namespace Tordedex.Oase.Reflections
{
    /// <summary>
    /// Per data model type: each source property name with the [LogicalProperty] properties that depend on it.
    /// </summary>
    public static class LogicalPropertyCache
    {
        private static readonly Dictionary<Type, Dictionary<string, LogicalPropertyCacheEntry>> Cache =
            new Dictionary<Type, Dictionary<string, LogicalPropertyCacheEntry>>();

        public static bool Contains( Type type )
        {
            return Cache.ContainsKey( type );
        }

        public static void Add( Type type, Dictionary<string, LogicalPropertyCacheEntry> sourceProperties )
        {
            Cache[type] = sourceProperties;
        }

        public static bool TryGet( Type type, out Dictionary<string, LogicalPropertyCacheEntry> sourceProperties )
        {
            return Cache.TryGetValue( type, out sourceProperties );
        }
    }
}
