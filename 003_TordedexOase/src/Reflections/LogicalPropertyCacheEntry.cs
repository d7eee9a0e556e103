/*
 * Links one source property of a data model to the properties that depend on it;
 * UnityDataModel.SetProperty raises PropertyChanged for each Target after the source.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Tordedex.Oase.Reflections
{
    public class LogicalPropertyCacheEntry
    {
        public PropertyInfo SourceProperty { get; private set; }

        public List<PropertyInfo> Targets { get; private set; }

        public LogicalPropertyCacheEntry( PropertyInfo sourceProperty )
        {
            this.SourceProperty = sourceProperty;
            this.Targets = new List<PropertyInfo>();
        }
    }
}
