/*
 * Connects the lobby screen to game state and application actions. On initialization it subscribes
 * to the UI's quit and sound events and gives the UI the proxy's settings model. Each time the
 * lobby route is entered it may show a one-time offline message or route once to the welcome
 * screen, depending on the backend proxy. It also listens for the hardware back button while the
 * route is active. Sound toggles advance the stored setting, redraw the UI and broadcast an
 * audio-settings notification.
 */
using UnityEngine;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Data;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Extensions;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Modules.Lobby.Data;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;
using Priletro.Games.GameTwo.Modules.Lobby.Mediators;
using Priletro.Games.GameTwo.Modules.Lobby.Ui;


namespace Priletro.Games.GameTwo.Modules.Lobby.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class LobbyMediator : AbstractUiMediator<LobbyUi>
    {
        /// <summary>
        /// Each flag lets its overlay appear at most once per mediator instance, however often the
        /// route is revisited.
        /// </summary>
        bool OfflineOverlayShown;
        bool WelcomeOverlayShown;

        public LobbyMediator(MainContext context)
            : base(context)
        {
        }

        public LobbyMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public LobbyMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            Ui.QuitApplicationClicked += QuitApplication;
            Ui.ToggleSoundClicked += ToggleSound;
            // The settings model must be set before Ui.Initialize, because that call redraws the
            // audio buttons from it.
            Ui.SettingsModel = Context.GetProxy<LobbyProxy>().SettingsModel;
            Ui.Initialize(Context);
            return this;
        }

        public override bool On(RouteEventArgs routeEvent)
        {
            bool wasVisited = base.On(routeEvent);

            // The offline message appears only the first time the route is entered while the
            // backend reports offline.
            if (false == OfflineOverlayShown && true == Context.GetProxy<BackendProxy>().IsOffline)
            {
                OfflineOverlayShown = true;
                OfflineOverlayUi.ShowMessageBox(null);
            }

            // The welcome route opens once, and only when the backend is online and has at least
            // one match.
            if (false == WelcomeOverlayShown &&
                false == Context.GetProxy<BackendProxy>().IsOffline &&
                Context.GetProxy<BackendProxy>().EuroMatches.Matches.Count > 0)
            {
                WelcomeOverlayShown = true;
                ExecuteRoute(RouteTypes.Welcome, null);
            }


            // Off removes this handler, so the back button quits the application only while the
            // lobby route is active.
            MainComponent.GetInstance().HardBackButtonClicked += OnHardBackButtonClicked;

            return wasVisited;
        }

        public override bool Off(RouteEventArgs routeEvent)
        {
            bool cleanupNeeded = base.Off(routeEvent);
            MainComponent.GetInstance().HardBackButtonClicked -= OnHardBackButtonClicked;

            return cleanupNeeded;
        }

        private void OnHardBackButtonClicked()
        {
            QuitApplication();
        }

        protected void QuitApplication()
        {
            Debug.Log("QuitApplication()");
            Application.Quit();
        }

        protected void ToggleSound(AudioSettingsType status)
        {
            Debug.Log("ToggleSound()");
            // The visible button passes the current setting, so storing status.Next() moves the
            // setting one step on rather than re-saving it.
            Context.GetProxy<LobbyProxy>().SettingsModel.AudioType = status.Next();
            // The UI is redrawn first so the newly matching button appears before other listeners
            // hear of the change.
            Ui.UpdateSettingsUi();

            Notify(new DelegateNotification(this, NoteTypes.AudioSettingsChanged, Context.GetProxy<LobbyProxy>().SettingsModel.AudioType));
        }
    }
}
