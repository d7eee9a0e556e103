/*
 * Mediator for the welcome window. It marks the window as a modal overlay that is not archived,
 * hands the UI the backend's nation highscore and match results, and only then initializes the UI.
 */
using System;
using Priletro.Games.GameTwo.Modules.Welcome.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using Tordedex.Oase.Data;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Welcome.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class WelcomeMediator : AbstractUiMediator<WelcomeUi>
    {
        public WelcomeMediator(MainContext context) : base(context) { }

        public WelcomeMediator(MainContext context, String name) : base(context, name) { }

        public WelcomeMediator(MainContext context, String name, BaseComponent component) : base(context, name, component) { }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(Object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);
            IsOverlay = true;
            IsModal = true;
            IsArchivable = false;

            // Both data models are assigned before Ui.Initialize, so they are already present when
            // the UI sets itself up.
            Ui.NationsHighscoreData = Context.GetProxy<BackendProxy>().NationHighscore;
            Ui.MatchResultsData = Context.GetProxy<BackendProxy>().EuroMatches;

            Ui.Initialize(Context);

            return this;
        }
    }
}
