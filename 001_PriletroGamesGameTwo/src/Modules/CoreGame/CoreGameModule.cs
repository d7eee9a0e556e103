/*
 * Tracks the lifecycle of the core game module. Initialize runs the base setup once. Start and
 * Stop flip IsStarted and raise the base class's started and stopped callbacks, and Stop then
 * disposes the module once a game round has ended. InitializeCoreGameModuleCommand sets the order:
 * it initializes the module, then the proxy and UI mediator, and only then calls Start.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Mediators;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using System;
using UnityEngine;
using Tordedex.Oase.Modules;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.CoreGame
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class CoreGameModule : BaseModule
    {
        public CoreGameModule(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        private CoreGameProxy CoreGameProxy { get; set; }

        private CoreGameUiMediator CoreGameUiMediator { get; set; }

        private CoreGameUi CoreGameUi { get; set; }

        /// <summary>
        /// Initializes the CoreGameModule instance.
        /// </summary>
        /// <param name="initSettings">Settings to initialize the module with.</param>
        /// <returns>Initialized module instance.</returns>
        public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            Debug.Log("CoreGameModule.Initialize()");

            return this;
        }

        public override void Start()
        {
            // Starting before Initialize throws TypeInitializationException carrying the module's
            // full type name.
            if (!IsInitialized)
                throw new TypeInitializationException((base.GetType().FullName), null);

            Debug.Log("CoreGameModule.Start()");

            IsStarted = true;
            OnStarted();
        }

        public override void Stop()
        {
            if (!IsInitialized)
                throw new TypeInitializationException((base.GetType().FullName), null);

            Debug.Log("CoreGameModule.Stop()");

            // Stopped listeners run before the Dispose call below.
            IsStarted = false;
            OnStopped();

            // dispose module, after gameround has ended
            Dispose();
        }

        /// <summary>
        /// Called when all references must be cleaned.
        /// </summary>
        /// <param name="disposing">If true, dispose all.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
            }
        }
    }
}
