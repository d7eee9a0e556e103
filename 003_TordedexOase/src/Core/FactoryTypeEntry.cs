using System;

namespace Tordedex.Oase.Core
{
    /// <summary>
    /// A type found by its [FactoryEntry] attribute, with the entry's name.
    /// </summary>
    public class FactoryTypeEntry
    {
        public string Name { get; private set; }
        public Type Type { get; private set; }

        public FactoryTypeEntry( string name, Type type )
        {
            this.Name = name;
            this.Type = type;
        }
    }
}
