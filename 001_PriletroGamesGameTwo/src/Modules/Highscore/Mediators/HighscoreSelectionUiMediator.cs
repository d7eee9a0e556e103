/*
 * Connects the highscore selection screen to the backend proxy and to routing. Initialize hooks
 * the UI's click events, hands the UI the personal, friends and nation highscore models from the
 * backend proxy, and then initializes the UI. Entering the route either shows the offline box,
 * which routes back when closed, or starts loading the nation highscore. The hardware back button
 * is hooked on entry and unhooked on exit. Clicks turn into backend loads or routes.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Modules.Highscore.Ui;
using UnityEngine;
using UnityEngine.UI;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Highscore.Mediators
{
	/// <summary>
	/// Route payload handed to the ambassadors route when a replay is requested: the entry's seed,
	/// module range and ambassador.
	/// </summary>
	public class ReplaySeedContainer
	{
		public long Seed;
		public int ModuleRange;
		public Ambassador Ambassador;
	}

	[FactoryEntry(MainContextIdentifier.Main)]
	public class HighscoreSelectionUiMediator : AbstractUiMediator<HighscoreSelectionUi>
	{
		public HighscoreSelectionUiMediator(MainContext context) : base(context)
		{
		}

		public HighscoreSelectionUiMediator(MainContext context, string name) : base(context, name)
		{
		}

		public HighscoreSelectionUiMediator(MainContext context, string name, Shared.Base.BaseComponent component) : base(context, name, component)
		{
		}

		public override IMediator<MainContext, MainContextIdentifier, Shared.Base.BaseComponent> Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings))
				return this;

			base.Initialize(initSettings);

			Ui.ReplaySeedClicked += UiOnReplaySeedClicked;
			Ui.PersonalHighscoreClicked += UiOnPersonalHighscoreClicked;
			Ui.PersonalHighscoreDataModel = Context.GetProxy<Shared.Proxies.BackendProxy>().PersonalHighscore;
			Ui.FriendsHighscoreClicked += UiOnFriendsHighscoreClicked;
			Ui.FriendsHighscoreDataModel = Context.GetProxy<Shared.Proxies.BackendProxy>().SocialHighscore;
			Ui.FacebookLoginClicked += OnFacebookLoginClicked;
			Ui.NationsHighscoreDataModel = Context.GetProxy<Shared.Proxies.BackendProxy>().NationHighscore;
			// The UI is initialized only after its events and data models are assigned.
			Ui.Initialize(Context);

			return this;
		}

		public override bool On(RouteEventArgs routeEvent)
		{
			var ret = base.On(routeEvent);

			if (Context.GetProxy<Shared.Proxies.BackendProxy>().IsOffline)
			{
				OfflineOverlayUi.ShowMessageBox(result => ExecuteRoute(RouteTypes.Back));
			}
			else
			{
				Context.GetProxy<Shared.Proxies.BackendProxy>().LoadNationHighscore();
				Ui.TopNationsUi.Loading();
			}

			// The handler is added on every route entry and removed in Off. Each On must therefore
			// be matched by an Off, or the handler runs more than once per press.
			MainComponent.GetInstance().HardBackButtonClicked += Ui.OnHardBackButtonClicked;

			return ret;
		}

		public override bool Off(RouteEventArgs routeEvent)
		{
			var ret = base.Off(routeEvent);
			MainComponent.GetInstance().HardBackButtonClicked -= Ui.OnHardBackButtonClicked;
			return ret;
		}

		private void UiOnReplaySeedClicked(long seed, int moduleRange, Ambassador ambassador)
		{
			Debug.Log("Replay Seed: " + seed);
			ExecuteRoute(RouteTypes.Ambassadors, new ReplaySeedContainer { Seed = seed, ModuleRange = moduleRange, Ambassador = ambassador});
		}

		private void OnFacebookLoginClicked()
		{
			ExecuteRoute(RouteTypes.FacebookLogin);
		}

		private void UiOnFriendsHighscoreClicked()
		{
			Context.GetProxy<Shared.Proxies.BackendProxy>().LoadSocialHighscore();
		}

		private void UiOnPersonalHighscoreClicked()
		{
			Context.GetProxy<Shared.Proxies.BackendProxy>().LoadPersonalHighscore();
		}
	}
}
