using System;
using Tordedex.Oase.Core;



namespace Tordedex.Oase.Notifications
{
    public class Interest<TContext> : OaseObject, IInterest<TContext>
    {
        public object NoteType { get; protected set; }

        public TContext Context { get; protected set; }

        // must the notification handled by a command or by an delegate
        // in case of a command, target contains a Type, in case of a delegate target contains an delegate 
        public InterestType Type { get; protected set; }

        // contains a Type or a delegate
        public object Target { get; protected set; }


        protected Interest( object noteType, TContext context, InterestType type )
        {
            if (!noteType.GetType().IsEnum)
                throw new ArgumentException("The given noteType must be an Enum.", "noteType");

            this.NoteType       = noteType;
            this.Context = context;
            this.Type    = type;
        }

        public Interest( object noteType, TContext context, InterestType type, object target )
            : this( noteType, context, type )
        {
            this.Target = target;
        }

        public Interest( object noteType, TContext context, InterestType type, Action<INotification> target )
            : this(noteType, context, type)
        {
            this.Target = target;
        }

        public Interest( object noteType, TContext context, Action<INotification> target )
            : this(noteType, context, InterestType.Delegate, target)
        {
        }

        public Interest( object noteType, TContext context, InterestType type, Type target )
            : this(noteType, context, type)
        {
            this.Target = target;
        }
    }
}
