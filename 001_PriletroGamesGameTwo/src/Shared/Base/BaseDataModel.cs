/*
 * Abstract data-model base bound to MainContext; each subclass must convert itself to its transfer
 * object type TIn.
 */
using Tordedex.Oase.Data;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseDataModel<TIn, TOut> : UnityDataModel<TIn, TOut, MainContext, MainContextIdentifier, BaseComponent>
        where TIn : ITransferObject, new()
        where TOut : IDataModel<TIn, TOut>
    {
        protected BaseDataModel(MainContext context) : base(context)
        {
        }

        #region IDataModel<TIn,TOut> implementation

        public abstract TIn ToTransferObject();

        #endregion
    }
}
