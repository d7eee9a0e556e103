/*
 * Module base bound to MainContext. IsStarted begins false in the constructor, and Initialize
 * forwards to the base and returns this module.
 */
using Tordedex.Oase.Modules;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{

    public abstract class BaseModule : UnityModule<MainContext, MainContextIdentifier, BaseComponent>
    {

        protected BaseModule(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
            IsStarted = false;
        }

        public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            base.Initialize(initSettings);
            return this;
        }

    }

}
