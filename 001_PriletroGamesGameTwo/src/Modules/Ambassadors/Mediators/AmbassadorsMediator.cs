using Priletro.Games.GameTwo.Modules.Ambassadors.Proxies;
using Priletro.Games.GameTwo.Modules.Ambassadors.Ui;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.Highscore.Mediators;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Routing;
using System;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Ambassadors.Mediators
{
    /// <summary>
    /// Defines the <see cref="AmbassadorsMediator" />.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class AmbassadorsMediator : AbstractUiMediator<AmbassadorsUi>
    {
        public AmbassadorsMediator(MainContext context)
            : base(context)
        {
        }

        public AmbassadorsMediator(MainContext context, String name)
            : base(context, name)
        {
        }

        public AmbassadorsMediator(MainContext context, String name, BaseComponent component)
            : base(context, name, component)
        {
        }

        /// <summary>
        /// Initializes the AmbassadorsMediator instance.
        /// </summary>
        /// <param name="initSettings">Settings to initialize the mediator with.</param>
        /// <returns>Initialized mediator instance.</returns>
        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(Object initSettings)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);
            
            Ui.ViewModel = Context.GetProxy<AmbassadorsProxy>().ViewModel;
            Ui.SelectionChanged += OnSelectionChanged;
            
            Ui.Initialize(Context); 
            
            return this;
        }

        /// <summary>
        /// Called when route is executed
        /// </summary>
        /// <param name="routeEvent">Event which was fired.</param>
        /// <returns>True if visited by route, otherwise false.</returns>
        public override bool On(RouteEventArgs routeEvent)
        {
            var wasVisited = base.On(routeEvent);

            // Setup replay seed
            ReplaySeedContainer replaySeedContainer = routeEvent.Data as ReplaySeedContainer;
            Context.GetProxy<CoreGameProxy>().Seed = replaySeedContainer != null
                ? replaySeedContainer.Seed
                : Guid.NewGuid().GetHashCode();
            Context.GetProxy<CoreGameProxy>().ModuleRange = replaySeedContainer != null
                ? replaySeedContainer.ModuleRange
                : TrackGenerator.GetInstance().Configuration.Tracks.Count;

            Ui.ViewModel.Ambassador = Shared.Data.Stats.GameStats.Instance.Ambassador = replaySeedContainer != null
                ? (AmbassadorTypes)replaySeedContainer.Ambassador
                : Context.GetProxy<AmbassadorsProxy>().LoadAmbassador();

            MainComponent.GetInstance().HardBackButtonClicked += OnHardBackButtonClicked;

            return wasVisited;
        }

        /// <summary>
        /// Called when other Mediator becomes active.
        /// </summary>
        /// <param name="routeEvent">Event which was fired.</param>
        /// <returns>True if we need to cleanup after ourself, otherwise false.</returns>
        public override bool Off(RouteEventArgs routeEvent)
        {
            var cleanupNeeded = base.Off(routeEvent);

            MainComponent.GetInstance().HardBackButtonClicked -= OnHardBackButtonClicked;

            return cleanupNeeded;
        }

        private void OnHardBackButtonClicked()
        {
            ExecuteRoute(RouteTypes.Back, null);
        }

        /// <summary>
        /// Called when ambassador was changed by ambassador ui
        /// </summary>
        /// <param name="ambassador">The selected ambassador.</param>
        private void OnSelectionChanged(AmbassadorTypes ambassador)
        {
            Context.GetProxy<AmbassadorsProxy>().SaveAmbassador(ambassador);
            Ui.ViewModel.Ambassador = ambassador;

            // update ambassador gamestat
            Notify(new DelegateNotification(this, NoteTypes.AmbassadorChanged, ambassador));
        }
    }
}
