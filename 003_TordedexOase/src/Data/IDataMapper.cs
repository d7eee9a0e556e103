/*
 * Maps a transfer object onto a data model; because it is marked Obsolete, any use draws a build
 * warning.
 */
using System;

namespace Tordedex.Oase.Data
{
    [Obsolete]
    public interface IDataMapper<TIn, TOut>
        where TIn : ITransferObject, new()
        where TOut : IDataModel<TIn, TOut>
    {
        void Map(IDataModel<TIn, TOut> dataModel, TIn dataProvider);
    }
}
