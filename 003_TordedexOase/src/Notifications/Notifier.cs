/*
 * Keeps one notifier per context and routes each notification to the interests registered for its
 * note type. Notify copies the interests for a note type and picks a handler for each by its
 * InterestType. Command interests build and run a new command instance. The other three types call
 * the Action<INotification> target. Running commands stay in a pending list until their Executed
 * event fires. When the context raises Disposed, the notifier drops its registrations and leaves
 * the static map, so the next GetInstance for that context builds a fresh one.
 */
using System;
using System.Collections.Generic;
using Tordedex.Library.Log;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;



namespace Tordedex.Oase.Notifications
{
    public class Notifier<TContext, TIdentifier, TComponent>
        : OaseObject, INotifier<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        /// <summary>
        /// Static per-context registry shared by every GetInstance call; ContextDisposedHandle
        /// removes the entry.
        /// </summary>
        private static readonly Dictionary<TContext, INotifier<TContext, TIdentifier, TComponent>> InstanceMap =
            new Dictionary<TContext, INotifier<TContext, TIdentifier, TComponent>>();

        public static INotifier<TContext, TIdentifier, TComponent> GetInstance(TContext context)
        {
            if( context == null )
                throw new ArgumentNullException( "context" );

            // Created on first request; later calls with the same context return the same
            // notifier.
            if( !InstanceMap.ContainsKey( context ) )
                InstanceMap.Add( context, new Notifier<TContext, TIdentifier, TComponent>( context ) );

            return InstanceMap[context];
        }

        public TContext Context { get; protected set; }

        /// <summary>
        /// Maps an InterestType to its dispatch method. Notify looks up each interest's Type here,
        /// so a type without an entry makes Notify throw KeyNotFoundException.
        /// </summary>
        protected Dictionary<InterestType, Action<IInterest<TContext>, INotification>> _interestTypeHandlerMap;

        /// <summary>
        /// Keyed by enum note type. Add and Remove keep every list non-empty, so a present key
        /// means at least one interest.
        /// </summary>
        protected Dictionary<object, List<IInterest<TContext>>> _noteTypeInterestMap;

        /// <summary>
        /// Holds references to commands from before Execute until their Executed event.
        /// </summary>
        protected List<ICommand<TContext, TIdentifier, TComponent>> _pendingCommands;

        protected Notifier( TContext context )
        {
            this.Context = context;

            _noteTypeInterestMap = new Dictionary<object, List<IInterest<TContext>>>();

            _pendingCommands = new List<ICommand<TContext, TIdentifier, TComponent>>();

            this._interestTypeHandlerMap = new Dictionary<InterestType, Action<IInterest<TContext>, INotification>>
                {
                    { InterestType.Delegate, HandleDelegateInterest },
                    { InterestType.Command,  HandleCommandInterest  },
                    { InterestType.AsTrigger, HandleDelegateInterest },
                    { InterestType.ExecuteSynchronous, HandleDelegateInterest }
                };

            // Ties the notifier's lifetime to the context; ContextDisposedHandle undoes this
            // subscription.
            Context.Disposed += ContextDisposedHandle;
        }

        protected virtual void ContextDisposedHandle( IInitializable<TContext, TIdentifier, TComponent> instance)
        {
            // Unsubscribes first, then leaves the static map, so a GetInstance call for this
            // context afterwards returns a new, empty notifier.
            Context.Disposed -= ContextDisposedHandle;

            InstanceMap.Remove(Context);

            _noteTypeInterestMap.Clear();
            _pendingCommands.Clear();
        }


        // The target for command interests is a type
        protected virtual void HandleCommandInterest(IInterest<TContext> interest, INotification note)
        {
            var commandType = interest.Target as Type;

            if (commandType == null)
                throw new
                    InvalidOperationException("Trying to handle a command notification with an invalid Target. The Target must be a Type."
                                              + " NoteType: "                               + note.NoteType
                                              + "; Target: "                                + interest.Target);

            // The command type needs a public constructor taking the context, which Activator
            // passes as the only argument. A created object that is not an ICommand for these type
            // arguments is logged and skipped.
            var command = Activator.CreateInstance(commandType, new object[] { Context }) as ICommand<TContext, TIdentifier, TComponent>;
            if (command == null)
            {
                Logger.Error("Could not instantiate a valid Command."
                                    + "\nInterest.NoteType: " + note.NoteType + ";"
                                    + "\nInterest.Target: "   + commandType.FullName                                    + ";"
                                    + "\nStackTrace:\n"       + Environment.StackTrace);

                return;
            }

            // Added and subscribed before Initialize and Execute, so a command that finishes
            // synchronously inside Execute can still remove itself through CommandExecutedHandle.
            _pendingCommands.Add(command);
            command.Executed += CommandExecutedHandle;
            command.Initialize(note.Data);
            command.Execute(note);
        }


        // The target for delegate interests is an MulticastDelegate
        protected virtual void HandleDelegateInterest(IInterest<TContext> interest, INotification note)
        {
            // Targets that are not Action<INotification>, including null, are ignored without
            // error.
            var target = interest.Target as Action<INotification>;

            if( target != null)
                target(note);
        }


        protected void CommandExecutedHandle(ICommand<TContext, TIdentifier, TComponent> command)
        {
            command.Executed -= CommandExecutedHandle;
            _pendingCommands.Remove(command);
        }

        #region INotifier

        public void Add(IInterest<TContext> listener)
        {
            // Adding the same interest twice for a note type does nothing; List.Contains judges
            // sameness by the interest's Equals.
            if (!_noteTypeInterestMap.ContainsKey(listener.NoteType))
                _noteTypeInterestMap.Add(listener.NoteType, new List<IInterest<TContext>>());
            else if (_noteTypeInterestMap.ContainsKey(listener.NoteType) && _noteTypeInterestMap[listener.NoteType].Contains(listener))
                return;

            _noteTypeInterestMap[listener.NoteType].Add(listener);
        }

        public void Add(List<IInterest<TContext>> listeners)
        {
            for (int i = 0; i < listeners.Count; ++i)
                Add(listeners[i]);
        }

        public void Add(INotificationListener<TContext> listener)
        {
            Add(listener.NotificationListeners);
        }

        public void Remove(IInterest<TContext> listener)
        {
            if (_noteTypeInterestMap.ContainsKey(listener.NoteType) && _noteTypeInterestMap[listener.NoteType].Contains(listener))
                _noteTypeInterestMap[listener.NoteType].Remove(listener);

            // Drops the key once its list is empty, so HasInterests stays true only while
            // interests remain.
            if (_noteTypeInterestMap.ContainsKey(listener.NoteType) && _noteTypeInterestMap[listener.NoteType].Count <= 0)
                _noteTypeInterestMap.Remove(listener.NoteType);
        }
        public void Remove(List<IInterest<TContext>> listeners)
        {
            for (int i = 0; i < listeners.Count; ++i)
                Remove(listeners[i]);
        }

        public void Remove(INotificationListener<TContext> listener)
        {
            Remove(listener.NotificationListeners);
        }

        public bool HasInterests(object noteType)
        {
            return _noteTypeInterestMap.ContainsKey(noteType);
        }

        public IInterest<TContext>[] GetInterests(object noteType)
        {
            // Returns a copy, so callers cannot change the stored list.
            return HasInterests(noteType) ? _noteTypeInterestMap[noteType].ToArray() : new IInterest<TContext>[] {};
        }

        public void Notify(INotification note)
        {
            if( !HasInterests( note.NoteType ) )
                return;

            // Dispatch walks this copy, so a handler that adds or removes interests while running
            // affects only later notifications, not this loop.
            IInterest<TContext>[] interests =  GetInterests(note.NoteType);

            foreach (var i in interests)
                _interestTypeHandlerMap[i.Type].Invoke(i, note);
        }

        #endregion
    }
}
