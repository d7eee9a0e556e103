/*
 * Lifecycle object for the help module that logs each stage and tracks a started flag. Initialize
 * returns early once the module is initialized, and Start and Stop first verify initialization.
 * Stop clears the flag, raises the stopped notification and then disposes the module, so stopping
 * also tears it down.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Core;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Help
{
	using OMO = global::Tordedex.Oase.Modules.IModule<Shared.MainContext, Shared.MainContextIdentifier, Shared.Base.BaseComponent>;

	[FactoryEntry(MainContextIdentifier.Main)]
	public class HelpModule : BaseModule
	{
		#region Class ctors

		public HelpModule(MainContext context, string name, BaseComponent component) : base(context, name, component) { }

		#endregion

		#region Members declaration

		private Proxies.HelpProxy HelpProxy { get; set; }

		private Mediators.HelpMediator HelpMediator { get; set; }

		private Ui.HelpUi HelpUi { get; set; }

		#endregion

		#region Class implement

		public override OMO Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings))
			{
				return this;
			}

			base.Initialize(initSettings);

			Debug.Log("HelpModule.Initialize()");

			return this;
		}


		public override void Start()
		{
			this.VerifyInitialized();

			Debug.Log("HelpModule.Start()");

			IsStarted = true;
			OnStarted();
		}

		public override void Stop()
		{
			this.VerifyInitialized();

			Debug.Log("HelpModule.Stop()");

			IsStarted = false;
			OnStopped();
			// Runs after OnStopped, so stop listeners still see the module before it is disposed.
			Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (!disposing)
			{
				return;
			}
		}

		#endregion
	}
}
