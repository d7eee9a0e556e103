/*
 * Base notification carrying a sender, an enum note type and optional data; subclasses set these
 * only through the two constructors.
 */
using System;



namespace Tordedex.Oase.Notifications
{
    public abstract class AbstractNotification : INotification
    {
        public object Sender { get; protected set; }
        public object         NoteType { get; protected set; }
        public object               Data { get; protected set; }


        protected AbstractNotification( object sender, object noteType )
        {
            // A non-enum noteType throws ArgumentException, and a null one throws
            // NullReferenceException on GetType.
            if( !noteType.GetType().IsEnum )
                throw new ArgumentException( "The given noteType must be an Enum.", "noteType" );

            this.Sender = sender;
            this.NoteType = noteType;
            this.Data = null;
        }

        protected AbstractNotification( object sender, object noteType, object data )
            : this( sender, noteType )
        {
            this.Data = data;
        }
    }
}
