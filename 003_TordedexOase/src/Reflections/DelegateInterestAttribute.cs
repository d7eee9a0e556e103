/*
 * Marks an instance method, possibly several times, as a handler for an enum note type; the parser
 * binds it to each instance as a Delegate interest.
 */
using System;



namespace Tordedex.Oase.Reflections
{
    [AttributeUsage( AttributeTargets.Method, AllowMultiple = true )]
    public sealed class DelegateInterestAttribute : Attribute
    {
        public readonly object ContextIdentifier;

        public readonly object NoteType;

        public DelegateInterestAttribute( object noteType )
            {
                // Both arguments must be enum values: others throw ArgumentException, and null
                // throws NullReferenceException.
                if( !noteType.GetType().IsEnum )
                    throw new ArgumentException( "The given noteType must be an Enmu.", "noteType" );

                this.NoteType = noteType;
                // Without a context argument, the identifier defaults to System.
                this.ContextIdentifier = Core.ContextIdentifier.System;
            }

        public DelegateInterestAttribute( object noteType, object contextIdentifier )
            : this( noteType )
            {
                if( !contextIdentifier.GetType().IsEnum )
                    throw new ArgumentException( "The given contextIdentifier must be an Enmu.", "contextIdentifier" );

                this.ContextIdentifier = contextIdentifier;
            }
    }
}
