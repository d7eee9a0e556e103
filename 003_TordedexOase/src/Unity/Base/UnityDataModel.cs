/*
 * Change tracking rests on three pieces of state: the change list, the logging flag, and the
 * LogicalPropertyCache entry for the concrete type, which SetProperty reads to find a property's
 * dependents.
 */
using System;
using System.Collections.Generic;
using Tordedex.Library.Data;
using Tordedex.Oase.Core;
using Tordedex.Oase.Data;
using Tordedex.Oase.Reflections;

namespace Tordedex.Oase.Unity.Base
{
    /// <summary>
    /// A data model filled from its transfer object. Update(transferObject) keeps the transfer
    /// object, lets the subclass copy its values with SetProperty, which raises PropertyChanged
    /// (for the property and its [LogicalProperty] dependents) and records each change unless the
    /// subclass disabled change logging, and then raises ModelChanged with the recorded changes.
    /// </summary>
    public abstract class UnityDataModel<TIn, TOut, TContext, TIdentifier, TComponent> : IDataModel<TIn, TOut>
        where TIn : ITransferObject, new()
        where TOut : IDataModel<TIn, TOut>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        public event DataModelChangedEventHandler<TOut> ModelChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Cleared at the start of each Update and copied into the ModelChanged event, so listeners
        /// keep their list after the next Update; changes that SetProperty records outside Update
        /// are cleared before they are ever sent.
        /// </summary>
        protected List<ChangedPropertyEntry> _changedProperties = new List<ChangedPropertyEntry>();

        /// <summary>
        /// Only the disableChangeLogging callback clears this, and Update sets it again before and
        /// after the subclass runs, so switching logging off lasts for the rest of that one Update.
        /// </summary>
        private bool _changeLogging = true;

        public TContext Context { get; private set; }

        public TIn ValueObject { get; protected set; }

        public object this[string propertyName]
        {
            // Reads a public property by name through reflection; for an unknown name GetProperty
            // returns null and the read throws NullReferenceException.
            get { return GetType().GetProperty( propertyName ).GetValue( this, null ); }
        }

        protected UnityDataModel( TContext context )
        {
            this.Context = context;

            AttributeParser<TContext, TIdentifier, TComponent>.GetInstance( context ).ParseLogicalPropertyAttributes( this );
        }

        public void Update( TIn transferObject )
        {
            // Stored before the subclass copies the values, so PropertyChanged handlers already
            // see the new ValueObject.
            ValueObject = transferObject;

            _changedProperties.Clear();
            _changeLogging = true;

            // Example: a subclass that sets Score, calls the callback and then sets Name raises
            // PropertyChanged for both, but ModelChanged lists only Score.
            Update( transferObject, () => _changeLogging = false );

            _changeLogging = true;

            // Raised after every Update, with an empty list when nothing changed.
            OnDataModelChanged();
        }

        protected abstract void Update( TIn data, Action disableChangeLogging );

        public virtual void Reset()
        { }

        public abstract IDataModel<TIn, TOut> Clone();

        protected void SetProperty<T>( string name, ref T field, T value )
        {
            // Equal values raise and record nothing, so an Update from an unchanged transfer
            // object reports an empty change list.
            if( EqualityComparer<T>.Default.Equals( field, value ) )
                return;

            var oldValue = field;
            field = value;

            // Only the source property is recorded; its logical dependents are notified but are
            // never logged.
            if( _changeLogging )
                _changedProperties.Add( new ChangedPropertyEntry { Model = this, NewValue = value, OldValue = oldValue, PropertyName = name } );

            OnPropertyChanged( name );

            Dictionary<string, LogicalPropertyCacheEntry> sourceProperties;
            // Example: if a [LogicalProperty] FullName depends on Name, setting Name raises
            // PropertyChanged for Name and then for FullName.
            if( LogicalPropertyCache.TryGet( GetType(), out sourceProperties ) && sourceProperties.ContainsKey( name ) )
                foreach( var target in sourceProperties[name].Targets )
                    OnPropertyChanged( target.Name );
        }

        protected void OnDataModelChanged()
        {
            var handler = ModelChanged;
            // The cast through object lets this compile; it throws InvalidCastException when the
            // concrete class is not a TOut.
            if( handler != null )
                handler( this, new DataModelChangedEvent<TOut>( (TOut)(object)this, new List<ChangedPropertyEntry>( _changedProperties ) ) );
        }

        private void OnPropertyChanged( string name )
        {
            var handler = PropertyChanged;
            if( handler != null )
                handler( this, new PropertyChangedEventArgs( name ) );
        }
    }
}
