/*
 * Defines how a model takes in a transfer object through Update, exposes it as ValueObject and
 * announces changes through ModelChanged.
 */
using Tordedex.Library.Data;

namespace Tordedex.Oase.Data
{
    public delegate void DataModelChangedEventHandler<T>(object sender, DataModelChangedEvent<T> evt);

    /// <summary>
    /// Records one changed property: the model it belongs to, the property name, and the old and
    /// new values.
    /// </summary>
    public struct ChangedPropertyEntry
    {
        public object Model;
        public object NewValue;
        public object OldValue;
        public string PropertyName;
    }

    public interface IUpdateable<TIn, TOut> 
        where TIn : ITransferObject, new() 
        where TOut : IDataModel<TIn, TOut>
    {
        event DataModelChangedEventHandler<TOut> ModelChanged;

        TIn ValueObject { get; }

        void Update(TIn transferObject);
    }
}
