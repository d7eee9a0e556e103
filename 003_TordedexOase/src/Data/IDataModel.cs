/*
 * Defines a data model fed by transfer objects: it can be updated, raises change notifications, is
 * indexed by property name, and can be reset and cloned.
 */
using Tordedex.Library.Data;

namespace Tordedex.Oase.Data
{
    public interface IDataModel<TIn, TOut> : IUpdateable<TIn, TOut>, INotifyPropertyChanged
        where TIn : ITransferObject, new()
        where TOut : IDataModel<TIn, TOut>
    {
        object this[string propertyName] { get; }

        void Reset();
        IDataModel<TIn, TOut> Clone();
    }
}
