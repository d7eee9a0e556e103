/*
 * Holds the StartupViewModel that the startup macro command writes its progress into. The factory
 * entry ties it to the Main context, and Initialize creates the view model once.
 */
using Tordedex.Oase.Proxies;
using Priletro.Games.GameTwo.Modules.Startup.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;

using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Startup.Proxies {

	[FactoryEntry(MainContextIdentifier.Main)]
	public class StartupProxy : BaseProxy {


	#region Constructors

		public StartupProxy(MainContext context) : base(context) {}
		public StartupProxy(MainContext context, string name) : base(context, name) {}


	#endregion

	#region Properties

		/// <summary>
		/// Stays null until Initialize runs. Only this class or a subclass can replace it.
		/// </summary>
		public StartupViewModel ViewModel {get; protected set;}

	#endregion

	#region Initialization

		public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings) {
			// validate that this instance is not already initialized
			if (ValidateIsInitialized(initSettings))
				return this;

			// initialize behavior and state
			base.Initialize(initSettings);

			// A repeated Initialize call returns early above, so this view model and the progress
			// stored in it are never replaced.
			ViewModel = new StartupViewModel();

			return this;

		}

	#endregion

	}
}
