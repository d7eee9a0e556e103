/*
 * Lists the names of the properties a property depends on; the parser groups these by source
 * property.
 */
using System;



namespace Tordedex.Oase.Reflections
{
    [AttributeUsage(AttributeTargets.Property)]
    public class LogicalPropertyAttribute : Attribute
    {
        public readonly string[] Dependencies;

        public LogicalPropertyAttribute( string[] dependencies )
        {
            this.Dependencies = dependencies;
        }
    }
}
