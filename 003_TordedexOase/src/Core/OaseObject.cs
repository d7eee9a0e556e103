using System;

namespace Tordedex.Oase.Core
{
    /// <summary>
    /// Root of the framework's objects: each instance gets its own Guid and a Name, the type name unless one is given.
    /// </summary>
    public abstract class OaseObject : IOaseObject
    {
        public Guid Guid { get; private set; }
        public string Name { get; protected set; }

        protected OaseObject()
            : this( null )
        { }

        protected OaseObject( string name )
        {
            this.Guid = Guid.NewGuid();
            this.Name = string.IsNullOrEmpty( name ) ? GetType().Name : name;
        }
    }
}
