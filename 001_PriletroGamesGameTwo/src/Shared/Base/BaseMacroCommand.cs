/*
 * Binds the framework's macro command to MainContext. Every sub-command is allowed to run, since
 * ValidateNext returns true. Nothing happens after each single sub-command, since
 * SubCommandExecuted is empty. Once the sequence finishes, Finished raises OnExecuted, so
 * listeners hear about the macro as a whole only once all its sub-commands are done.
 */
using Tordedex.Oase.Commands;
using Tordedex.Oase.Unity.Base;

namespace Priletro.Games.GameTwo.Shared.Base
{

    public abstract class BaseMacroCommand : UnityMacroCommand<MainContext, MainContextIdentifier, BaseComponent>
    {
        protected bool _finished;

        protected BaseMacroCommand(MainContext context)
            : base(context)
        {
        }

        protected BaseMacroCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        protected BaseMacroCommand(MainContext context, ICommand<MainContext, MainContextIdentifier, BaseComponent>[] commands)
            : base(context, commands)
        {
        }

        protected BaseMacroCommand(MainContext context, string name, ICommand<MainContext, MainContextIdentifier, BaseComponent>[] commands)
            : base(context, name, commands)
        {
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            base.Initialize(initSettings);
            return this;
        }

        protected override void SubCommandExecuted(ICommand<MainContext, MainContextIdentifier, BaseComponent> Command)
        {
            
        }

        /// <summary>
        /// Returning true unconditionally means no sub-command is ever skipped by this base; a
        /// subclass has to override this to filter them.
        /// </summary>
        protected override bool ValidateNext(ICommand<MainContext, MainContextIdentifier, BaseComponent> Command)
        {
            return true;
        }

        protected override void Finished()
        {
            OnExecuted();
        }
    }

}
