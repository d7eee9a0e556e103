/*
 * A module whose lifecycle only logs and sets its started flag. Start and Stop throw
 * TypeInitializationException unless the module is initialized. Stop clears the flag, raises the
 * stopped callback and then disposes the module.
 */
using System;
using Priletro.Games.GameTwo.Modules.Startup.Mediators;
using Priletro.Games.GameTwo.Modules.Startup.Proxies;
using Priletro.Games.GameTwo.Modules.Startup.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Startup
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class StartupModule : BaseModule
	{
        public StartupModule(MainContext context, string name, BaseComponent component) : base(context, name, component) { }
        private StartupProxy StartupProxy { get; set; }
        private StartupMediator StartupMediator { get; set; }
        private StartupUi StartupUi { get; set; }

        public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // When ValidateIsInitialized reports true, the call returns at once, skipping base
            // setup and the log.
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);
            Debug.Log("StartupModule.Initialize()");
            return this;
        }

        public override void Start()
        {
            if(IsInitialized == false) throw new TypeInitializationException(GetType().FullName, null);
            Debug.Log("StartupModule.Start()");

            // IsStarted is set before OnStarted so anything reacting to the start already sees the
            // module as started.
            IsStarted = true;
            OnStarted();
        }

        public override void Stop()
        {
            if (IsInitialized == false) throw new TypeInitializationException(GetType().FullName, null);
            Debug.Log("StartupModule.Stop()");
            IsStarted = false;
            OnStopped();

            // Dispose runs last, after OnStopped, so stop handling happens before the module is
            // torn down.
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
