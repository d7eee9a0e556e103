/*
 * Mediator base bound to MainContext. Its Initialize forwards to the base, then logs the concrete
 * type's name as a warning, so every subclass is traced when it starts.
 */
using UnityEngine;

using Tordedex.Oase.Mediators;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseMediator : UnityMediator<MainContext, MainContextIdentifier, BaseComponent>
    {
        protected BaseMediator(MainContext context) : base(context)
        {
        }

        protected BaseMediator(MainContext context, string name) : base(context, name)
        {
        }

        protected BaseMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            base.Initialize(initSettings);

            Debug.LogWarning(GetType().Name + ".Initialize();");

            return this;
        }
    }
}
