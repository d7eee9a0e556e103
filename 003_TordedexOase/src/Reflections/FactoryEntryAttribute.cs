/*
 * Marks a class once as a factory entry with an optional name and context identifier; the parser
 * uses the type's full name when the name stays empty.
 */
using System;
using Tordedex.Oase.Core;



namespace Tordedex.Oase.Reflections
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FactoryEntryAttribute : Attribute
    {
        public readonly object ContextIdentifier;

        public readonly string Name;

        /// <summary>
        /// When true, the parser queues the class's static AfterContextInitialized method with the
        /// created FactoryTypeEntry.
        /// </summary>
        public bool InvokeAfterContextInitialized { get; set; }

        public FactoryEntryAttribute()
        {
            // System makes the entry apply to every context; the constructors taking an identifier
            // override it.
            this.ContextIdentifier = Core.ContextIdentifier.System;

            this.Name = string.Empty;

            this.InvokeAfterContextInitialized = false;
        }

        public FactoryEntryAttribute( string name )
            : this()
        {
            this.Name = name;
        }

        public FactoryEntryAttribute( object contextIdentifier )
            : this()
        {
            // Only enum identifiers are accepted; a string argument selects the name constructor
            // instead.
            if( !contextIdentifier.GetType().IsEnum )
                throw new ArgumentException( "The given contextIdentifier must be an Enmu.", "contextIdentifier" );

            this.ContextIdentifier = contextIdentifier;
            this.InvokeAfterContextInitialized = false;
        }

        public FactoryEntryAttribute( string name,  object contextIdentifier )
            : this( name )
        {
            if( !contextIdentifier.GetType().IsEnum )
                throw new ArgumentException("The given contextIdentifier must be an Enmu.", "contextIdentifier");

            this.ContextIdentifier = contextIdentifier;
        }
    }
}
