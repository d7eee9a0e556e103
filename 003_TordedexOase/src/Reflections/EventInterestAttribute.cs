/*
 * Tags an event, possibly several times, with an enum note type and a context identifier that
 * defaults to System. The class is not sealed, so it can be subclassed.
 */
using System;



namespace Tordedex.Oase.Reflections
{
    [AttributeUsage( AttributeTargets.Event, AllowMultiple = true )]
    public class EventInterestAttribute : Attribute
    {
        public readonly object ContextIdentifier;

        public readonly object NoteType;

        public EventInterestAttribute( object noteType )
            {
                // Non-enum values throw ArgumentException. The two-argument constructor checks the
                // context identifier only after this one has set System.
                if( !noteType.GetType().IsEnum )
                    throw new ArgumentException( "The given noteType must be an Enmu.", "noteType" );

                this.NoteType = noteType;
                this.ContextIdentifier = Core.ContextIdentifier.System;
            }

        public EventInterestAttribute( object noteType, object contextIdentifier )
            : this( noteType )
            {
                if( !contextIdentifier.GetType().IsEnum )
                    throw new ArgumentException( "The given contextIdentifier must be an Enmu.", "contextIdentifier" );

                this.ContextIdentifier = contextIdentifier;
            }
    }
}
