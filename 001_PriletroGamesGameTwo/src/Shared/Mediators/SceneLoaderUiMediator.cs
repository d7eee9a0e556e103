using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Shared.Mediators
{
    /// <summary>
    /// Target of the SceneLoader route. The route's data names the scene to load (the game scene
    /// when it names none). When the loading screen has been shown the scene is loaded, and then
    /// the route moves on: to the game for the game scene, else to the default route.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class SceneLoaderUiMediator : AbstractUiMediator<SceneLoaderUi>
    {
        private string _sceneName;

        public SceneLoaderUiMediator(MainContext context)
            : base(context)
        {
        }

        public SceneLoaderUiMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public SceneLoaderUiMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            IsArchivable = false;     //Back never returns to the loading screen
            IsModal = true;

            Ui.Initialize(Context);
            Ui.AnimationFinished += UiAnimationFinished;
            return this;
        }

        public override bool On(RouteEventArgs routeEvent)
        {
            _sceneName = routeEvent.Data as string ?? SceneNames.Game.ToString();

            return base.On(routeEvent);
        }

        void UiAnimationFinished(string name)
        {
            if (name == Ui.ShowUiAnimation)
            {
                Ui.StartCoroutine(LoadScene());
            }
        }

        protected IEnumerator LoadScene()
        {
            AsyncOperation loadIntoScene = SceneManager.LoadSceneAsync(_sceneName, LoadSceneMode.Single);

            //wait until the scene has been loaded
            while (!loadIntoScene.isDone) yield return new WaitForEndOfFrame();

            OnSceneLoaded();
        }

        protected void OnSceneLoaded()
        {
            if (_sceneName == SceneNames.Game.ToString())
            {
                ExecuteRoute(RouteTypes.Game);
            }
            else
            {
                Router.GetInstance().ExecuteDefaultRoute();
            }
        }
    }
}
