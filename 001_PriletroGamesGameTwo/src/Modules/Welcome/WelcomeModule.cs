/*
 * Defines the welcome module, which the attribute binds to MainContextIdentifier.Main. Initialize
 * returns early, unchanged, when ValidateIsInitialized reports it is already set up. Start and
 * Stop each throw if Initialize has not run. Otherwise they flip IsStarted and raise the matching
 * started or stopped notification, and Stop then disposes the module.
 */
using UnityEngine;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;

using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Modules.Welcome
{

	[FactoryEntry(MainContextIdentifier.Main)]
	public class WelcomeModule : BaseModule
	{

		public WelcomeModule(MainContext context, string name, BaseComponent component)
			: base(context, name, component)
		{
		}

        private Priletro.Games.GameTwo.Modules.Welcome.Mediators.WelcomeMediator WelcomeMediator { get; set; }

        private Priletro.Games.GameTwo.Modules.Welcome.Ui.WelcomeUi WelcomeUi { get; set; }

		#region IModule implementation

		public override Tordedex.Oase.Modules.IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			// Make sure the module isnt initialized already
			if (ValidateIsInitialized(initSettings))
                return this;

            base.Initialize(initSettings);

            Debug.Log("WelcomeModule.Initialize()");

            
			return this;
		}

        public override void Start()
        {
            if (!IsInitialized)
            {
                // Start before Initialize is treated as an error and throws instead of silently
                // starting.
                throw new System.TypeInitializationException(GetType().FullName, null);
            }

            Debug.Log("WelcomeModule.Start()");

            IsStarted = true;

            OnStarted();
        }

        public override void Stop()
        {
            if (!IsInitialized)
            {
                throw new System.TypeInitializationException(GetType().FullName, null);
            }

            Debug.Log("WelcomeModule.Stop()");

            IsStarted = false;

            OnStopped();

            // Stopping always ends in Dispose, after IsStarted is cleared and OnStopped has been
            // raised.
            Dispose();
        }

		#endregion

	    #region IDisposable implementation

	    protected override void Dispose(bool disposing)
	    {
            base.Dispose(disposing);
	    }

	    #endregion

    }

}
