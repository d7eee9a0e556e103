using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Builders;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Data;
using Tordedex.Oase.Extensions;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Notifications.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;
using Priletro.Games.GameTwo.Modules.Lobby.Mediators;
using Priletro.Games.GameTwo.Modules.Lobby.Ui;

namespace Priletro.Games.GameTwo.Modules.Lobby.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class GameLoaderMediator : AbstractUiMediator<GameLoaderUi>
    {
        bool _gameSceneLoaded;
        public event Action GameSceneLoaded;

        public GameLoaderMediator(MainContext context)
            : base(context)
        {
        }

        public GameLoaderMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public GameLoaderMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            _gameSceneLoaded = false;
            IsNestedRouteTarget = true;
            IsOverlay = true;
            IsModal = true;              //this mediator can show up on top of a nested route...

            Ui.Initialize(Context);
            Ui.AnimationFinished += UiAnimationFinished;
            return this;
        }

        void UiAnimationFinished(string name)
        {
            if (name == Ui.ShowUiAnimation.ToString())
            {
                if (!_gameSceneLoaded) Ui.StartCoroutine(LoadGameScene());
                else OnGameSceneLoaded();
            }
        }

        protected IEnumerator LoadGameScene()
        {
            //First, make sure the active scene is not the scene with the lights in it (so that we keep all the lighting from that scene)
            SceneManager.SetActiveScene(SceneManager.GetSceneByName("Main"));

            AsyncOperation loadIntoScene = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Single);

            //wait until the game has been loaded
            while (!loadIntoScene.isDone) yield return new WaitForEndOfFrame();

            OnGameSceneLoaded();
        }

        protected void OnGameSceneLoaded()
        {
            var handler = GameSceneLoaded;
            if (null != handler) handler();
        }
    }
}
