/*
 * Lifecycle of the highscore module. Initialize runs the base setup once and logs. Start and Stop
 * flip IsStarted and raise the started or stopped notification, and Stop then disposes the module.
 * Both Start and Stop require a prior Initialize.
 */
using System;
using Priletro.Games.GameTwo.Modules.Highscore.Mediators;
using Priletro.Games.GameTwo.Modules.Highscore.Proxies;
using Priletro.Games.GameTwo.Modules.Highscore.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Highscore
{
	[FactoryEntry(MainContextIdentifier.Main)]
	public class HighscoreModule : BaseModule
	{
		public HighscoreModule(MainContext context, string name, BaseComponent component) : base(context, name, component)
		{
		}

		private HighscoreProxy HighscoreProxy { get; set; }

		private HighscoreSelectionUiMediator HighscoreSelectionUiMediator { get; set; }

		private HighscoreSelectionUi HighscoreSelectionUi { get; set; }

		public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings))
				return this;

			base.Initialize(initSettings);

			Debug.Log("HighscoreModule.Initialize()");

			return this;
		}

		public override void Start()
		{
			// Calling Start before Initialize throws a TypeInitializationException that carries
			// the type's full name.
			if (!IsInitialized)
				throw new TypeInitializationException(GetType().FullName, null);

			Debug.Log("HighscoreModule.Start()");

			IsStarted = true;

			OnStarted();
		}

		public override void Stop()
		{
			if (!IsInitialized)
				throw new TypeInitializationException(GetType().FullName, null);

			Debug.Log("HighscoreModule.Stop()");

			IsStarted = false;

			// The stopped notification is raised before Dispose runs.
			OnStopped();
			Dispose();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing)
			{
			}
		}
	}
}
