/*
 * Proxy base bound to MainContext. Synchronize hands an action to the context's Synchronize, so
 * subclasses need no direct context call.
 */
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Unity;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseProxy : UnityProxy<MainContext, MainContextIdentifier, BaseComponent>
    {
        protected BaseProxy(MainContext context)
            : base(context)
        {
        }

        protected BaseProxy(MainContext context, string name)
            : base(context, name)
        {
        }

        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            base.Initialize(initSettings);
            return this;
        }

        protected void Synchronize(System.Action action)
        {
            Context.Synchronize(action);
        }
    }
}
