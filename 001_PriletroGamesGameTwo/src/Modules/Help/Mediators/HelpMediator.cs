/*
 * Links the help window to its proxy and to routing. Initialize gives the window the proxy's view
 * model, plus list providers built from the window's own serialized info and FAQ arrays, and then
 * initializes the window. On subscribes to the hardware back button and rewinds both lists, and
 * Off unsubscribes.
 */
using System.Linq;
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Modules.Help.Proxies;
using Priletro.Games.GameTwo.Modules.Help.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Routing;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Help.Mediators
{
	[FactoryEntry(MainContextIdentifier.Main)]
	public class HelpMediator : AbstractUiMediator<HelpUi>
	{
		#region Class ctors

		public HelpMediator(MainContext context) : base(context) { }
		public HelpMediator(MainContext context, string name) : base(context, name) { }
		public HelpMediator(MainContext context, string name, BaseComponent component) : base(context, name, component) { }

		#endregion

		#region Class implement

		public override Tordedex.Oase.Mediators.IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings))
			{
				return this;
			}

			base.Initialize(initSettings);

			Ui.ViewModel = Context.GetProxy<HelpProxy>().ViewModel;
			Ui.InfoDataProvider = GetInfoListDataProvider();
			// Both providers are assigned before Ui.Initialize, which passes them on to the info
			// and FAQ lists.
			Ui.FaqDataProvider = GetFaqDataProvider();

			Ui.Initialize(Context);

			return this;
		}

		public override bool On(RouteEventArgs routeEvent)
		{
			var result = base.On(routeEvent);
			// The handler is added on every On and removed in Off, so the two calls must alternate
			// for exactly one handler to stay registered.
			MainComponent.GetInstance().HardBackButtonClicked += OnHardBackButtonClicked;

			Ui.ResetScrollContentPositions();

			return result;
		}

		private void OnHardBackButtonClicked()
		{
			this.ExecuteRoute(RouteTypes.Back);
		}

		public override bool Off(RouteEventArgs routeEvent)
		{
			var result = base.Off(routeEvent);
			MainComponent.GetInstance().HardBackButtonClicked -= OnHardBackButtonClicked;
			return result;
		}

		private InfoItemDataProvider GetInfoListDataProvider()
		{
			// ToList gives the provider its own list built from the serialized array.
			return new InfoItemDataProvider
			{
				ItemDataList = Ui.InfoItems.ToList()
			};
		}

		private FaqItemDataProvider GetFaqDataProvider()
		{
			return new FaqItemDataProvider
			{
				ItemDataList = Ui.FaqItems.ToList()
			};
		}

		#endregion
	}
}
