/*
 * Initializes and starts the lobby module whenever the initialize-all-modules or the
 * lobby-specific notification reaches the main context. Execute first initializes the LobbyModule
 * with the notification data. It then builds the module's parts: the LobbyProxy gets the same
 * data, the LobbyUi is fetched from the main canvas and reparented under it, and a LobbyMediator
 * is created for that UI and fed the proxy's view model. Only then is the module started, and
 * OnExecuted hands the notification on.
 */
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;
using Priletro.Games.GameTwo.Modules.Lobby.Mediators;
using Priletro.Games.GameTwo.Modules.Lobby.Ui;

namespace Priletro.Games.GameTwo.Modules.Lobby.Commands
{
    /// <summary>
    /// The command is registered for two notifications, so a global initialize pass and a direct
    /// lobby request both run the same setup.
    /// </summary>
    [CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
    [CommandInterest(NoteTypes.InitializeLobbyModuleCommand, MainContextIdentifier.Main)]
    public class InitializeLobbyModuleCommand : BaseCommand
    {
        public InitializeLobbyModuleCommand(MainContext context)
            : base(context)
        {
            IsExecuting = false;
        }

        public InitializeLobbyModuleCommand(MainContext context, string name)
            : base(context, name)
        {
            IsExecuting = false;
        }

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // A second Initialize call returns the already set-up command without re-running base
            // initialization.
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            return this;
        }

        public override void Execute(INotification executionData)
        {
            // Returns without doing anything when ValidateIsExecuting reports true.
            if (ValidateIsExecuting(executionData)) return;
            
            var module = Context.GetModule<LobbyModule>(Context.Component);
            module.Initialize(executionData.Data);

            InitializeModuleComponents(executionData.Data);

            // Start throws unless the module was initialized, so module.Initialize must come
            // before it.
            module.Start();

            //pass the command notification down to the next command so it can pass down to the next command...
            OnExecuted();
        }

        private void InitializeModuleComponents(object initSettings)
        {
            //create and initialize all the proxies...
            var proxy = Context.GetProxy<LobbyProxy>();
            // The proxy must be initialized here because its ViewModel is passed to the mediator
            // below.
            proxy.Initialize(initSettings);

            //create and initialize all the right mediators and uis
            var ui = MainComponent.GetInstance().MainCanvas.GetUi<LobbyUi>(RouteTypes.Lobby);

            // Passing false keeps the UI's local layout values instead of preserving its world
            // position under the new parent.
            ui.transform.SetParent(MainComponent.GetInstance().MainCanvas.transform, false);
            Context.GetMediator<LobbyMediator>("LobbyMediator", ui.GetComponent<LobbyUi>()).Initialize(proxy.ViewModel);
        }
    }
}
