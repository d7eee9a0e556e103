/*
 * Marks a command class, possibly several times, with a note type and an optional context that the
 * parser uses to register it.
 */
using System;



namespace Tordedex.Oase.Reflections
{
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
    public sealed class CommandInterestAttribute : Attribute
    {
        public readonly object ContextIdentifier;

        public readonly object NoteType;

        /// <summary>
        /// When true, the parser queues the class's static AfterContextInitialized method with the
        /// created interest.
        /// </summary>
        public bool InvokeAfterContextInitialized { get; set; }

        public CommandInterestAttribute( object noteType )
            {
                if( !noteType.GetType().IsEnum )
                    throw new ArgumentException( "The given noteType must be an Enmu.", "noteType" );

                this.NoteType = noteType;
                // System is the default, which the parser treats as matching every context.
                this.ContextIdentifier = Core.ContextIdentifier.System;

                InvokeAfterContextInitialized = false;
            }

        public CommandInterestAttribute( object noteType, object contextIdentifier )
            : this( noteType )
            {
                if( !contextIdentifier.GetType().IsEnum )
                    throw new ArgumentException( "The given contextIdentifier must be an Enmu.", "contextIdentifier" );

                this.ContextIdentifier = contextIdentifier;
            }
    }
}
