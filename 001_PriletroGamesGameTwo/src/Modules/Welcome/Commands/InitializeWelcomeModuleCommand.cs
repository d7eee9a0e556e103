/*
 * Handles both the welcome-module notification and the initialize-all-modules notification. It
 * initializes the WelcomeModule with the notification's data. It then takes the welcome UI from
 * the main canvas, parents it to that canvas and initializes a WelcomeMediator for it. Only after
 * that does it start the module and report the command executed.
 */
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Modules.Welcome.Ui;
using Priletro.Games.GameTwo.Modules.Welcome.Mediators;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Welcome.Commands
{
    [CommandInterest(NoteTypes.InitializeWelcomeModuleCommand, MainContextIdentifier.Main)]
    [CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
    public class InitializeWelcomeModuleCommand : BaseCommand
    {
        public InitializeWelcomeModuleCommand(MainContext context) : base(context)
        {
            IsExecuting = false;
        }

        public InitializeWelcomeModuleCommand(MainContext context, string name) : base(context, name)
        {
            IsExecuting = false;
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);
            return this;
        }

        public override void Execute(INotification executionData)
        {
            // When ValidateIsExecuting reports true, the command returns before touching the
            // module.
            if (ValidateIsExecuting(executionData)) return;

            var welcomeModule = Context.GetModule<WelcomeModule>(Context.Component);
            welcomeModule.Initialize(executionData.Data);
            // Components are set up between the module's Initialize and Start, so the mediator
            // exists before the module starts.
            InitializeModuleComponents(executionData.Data);
            welcomeModule.Start();
            OnExecuted();
        }

        private void InitializeModuleComponents(object initSettings)
        {
            var welcomeUi = MainComponent.GetInstance().MainCanvas.GetUi<WelcomeUi>(RouteTypes.Welcome);
            // Passing false keeps the UI's local position, scale and anchors rather than adjusting
            // them to preserve its world placement under the new parent.
            welcomeUi.transform.SetParent(MainComponent.GetInstance().MainCanvas.transform, false);
            // The mediator gets null settings because WelcomeMediator reads its data from the
            // BackendProxy instead.
            Context.GetMediator<WelcomeMediator>("WelcomeMediator", welcomeUi).Initialize(null);
        }
    }
}
