/*
 * Binds the framework's Unity command to this game's MainContext types; Initialize forwards to the
 * base and returns this command for chaining.
 */
using Tordedex.Oase.Commands;
using Tordedex.Oase.Unity;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseCommand : UnityCommand<MainContext, MainContextIdentifier, BaseComponent>
    {
        protected BaseCommand(MainContext context) : base(context)
        {
        }

        protected BaseCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            base.Initialize(initSettings);
            return this;
        }
    }
}
