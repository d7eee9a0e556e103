/*
 * Lifecycle object for the lobby, created through the main context by the initialize command.
 * Initialize runs base setup once and logs. Start and Stop only log, flip IsStarted and raise the
 * started or stopped event. Both refuse to run before initialization, and Stop also disposes the
 * module.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Core;
using Tordedex.Oase.Modules;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;
using Priletro.Games.GameTwo.Modules.Lobby.Mediators;
using Priletro.Games.GameTwo.Modules.Lobby.Ui;


namespace Priletro.Games.GameTwo.Modules.Lobby
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class LobbyModule : BaseModule
    {
        private LobbyProxy LobbyProxy { get; set; }
        private LobbyMediator LobbyMediator { get; set; }
        private LobbyUi LobbyUi { get; set; }

        public LobbyModule(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            Debug.Log("LobbyModule.Initialize()");
            return this;
        }

        public override void Start()
        {
            // Calling Start before Initialize throws TypeInitializationException, which is why the
            // initialize command initializes the module first.
            if (!IsInitialized) throw new TypeInitializationException(GetType().FullName, null);

            Debug.Log("LobbyModule.Start()");
            IsStarted = true;
            OnStarted();
        }

        public override void Stop()
        {
            // Stop has the same guard, so stopping an uninitialized module throws instead of
            // disposing it.
            if (!IsInitialized) throw new TypeInitializationException(GetType().FullName, null);

            Debug.Log("LobbyModule.Stop()");
            IsStarted = false;
            OnStopped();

            // Disposal runs after OnStopped, so stop listeners are notified before teardown.
            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing) return;
        }
    }
}
