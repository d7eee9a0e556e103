/*
 * Groups the logon steps into one macro command: device and game registration, OAuth login, then
 * the social-network lookup, added as subcommands in that order during Initialize. The attribute
 * binds the macro to the LogonMacroCommand note in the Main context. Subcommand completions are
 * only logged. The macro reports its own completion from Finished, through Synchronize.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands.Logon
{
    [CommandInterest(NoteTypes.LogonMacroCommand, MainContextIdentifier.Main)]
    public class LogonMacroCommand : BaseMacroCommand
    {
        public static bool Cancel = false;

        public LogonMacroCommand(MainContext context)
            : base(context)
        {
        }

        public LogonMacroCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        public LogonMacroCommand(MainContext context, ICommand<MainContext, MainContextIdentifier, BaseComponent>[] commands)
            : base(context, commands)
        {
        }

        public LogonMacroCommand(MainContext context, string name, ICommand<MainContext, MainContextIdentifier, BaseComponent>[] commands)
            : base(context, name, commands)
        {
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // When the guard reports true, the method returns before AddCommand, so the
            // subcommands are not added a second time on that call.
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            Debug.Log("LogonAccountMacroCommand.Initialize()");

            // Every subcommand is initialized with the same settings object the macro received.
            // Each Initialize returns the command itself, which is what AddCommand takes.
            AddCommand(new RegisterServiceCommand(Context).Initialize(initSettings));
            AddCommand(new OAuthLogonServiceCommand(Context).Initialize(initSettings));
            AddCommand(new FacebookConnectServiceCommand(Context).Initialize(initSettings));

            return this;
        }

        protected override void SubCommandExecuted(ICommand<MainContext, MainContextIdentifier, BaseComponent> command)
        {
            Debug.Log("LogonAccountMacroCommand.SubCommandExecuted() command: " + command.Name);
        }

        protected override void Finished()
        {
            Debug.Log("LogonAccountMacroCommand.Finished()");

            Synchronize(() => OnExecuted());
        }

        /************************************************************************/
        /* PRIVATE                                                              */
        /************************************************************************/
        private void Cancelled()
        {
            OnExecuted();
        }
    }
}
