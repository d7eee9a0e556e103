/*
 * Command that sets up and starts the startup module; it is registered for the initialize-startup
 * note and the main-component-initialized note in the main context. Execute builds the proxy and
 * the mediator first, then initializes and starts the module. The notification's data is passed as
 * settings to both the proxy and the module, and OnExecuted signals completion at the end.
 */
using Priletro.Games.GameTwo.Modules.Startup.Mediators;
using Priletro.Games.GameTwo.Modules.Startup.Proxies;
using Priletro.Games.GameTwo.Modules.Startup.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands
{
    [CommandInterest(NoteTypes.InitializeStartupModuleCommand, MainContextIdentifier.Main)]
    [CommandInterest(NoteTypes.MainComponentInitialized, MainContextIdentifier.Main)]
    public class InitializeStartupModuleCommand : BaseCommand
    {
        public InitializeStartupModuleCommand(MainContext context) : base(context)
        {
            IsExecuting = false;
        }

        public InitializeStartupModuleCommand(MainContext context, string name) : base(context, name)
        {
            IsExecuting = false;
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // Returns the command unchanged when ValidateIsInitialized reports it is already set
            // up.
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            return this;
        }

        public override void Execute(Tordedex.Oase.Notifications.INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            StartupModule startupModule = Context.GetModule<StartupModule>(Context.Component);

            // MainComponent
            InitializeModuleComponents(executionData.Data);

            // Module
            startupModule.Initialize(executionData.Data);

            startupModule.Start();

            OnExecuted();
        }

        private void InitializeModuleComponents(object initSettings)
        {
            StartupProxy startupProxy = Context.GetProxy<StartupProxy>();
            startupProxy.Initialize(initSettings);

            // StartupModule

            StartupUi startupUi = MainComponent.GetInstance().MainCanvas.GetUi<StartupUi>(RouteTypes.Startup);

            // The mediator is looked up by the name "StartupMediator" with the StartupUi found on
            // the main canvas under the Startup route, then given the proxy's ViewModel, which is
            // why the proxy must be initialized first.
            StartupMediator startupMediator = Context.GetMediator<StartupMediator>("StartupMediator", startupUi.GetComponent<StartupUi>());
            startupMediator.Initialize(startupProxy.ViewModel);
        }
    }
}
