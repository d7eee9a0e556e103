/*
 * The MonoBehaviour of the Main scene that owns the app. On Awake it creates and initializes the
 * Main context, sets the Router's default route and hands the clock to the TimerFactory, and it
 * keeps itself across scene loads; a copy that comes with a reloaded Main scene removes itself.
 * Start sends MainComponentInitialized, which starts the startup module. Every frame it runs the
 * actions queued through Synchronize and raises HardBackButtonClicked for the Android back key.
 */
using System;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared
{
    public class MainComponent : BaseComponent
    {
        private static MainComponent _instance;

        public MainCanvas MainCanvas;

        public ProjectInformation ProjectInformation;

        public UnityClock Clock;

        /// <summary>
        /// The route that Back falls back to and that follows the startup.
        /// </summary>
        public RouteTypes DefaultRoute = RouteTypes.Lobby;

        public event Action HardBackButtonClicked;

        /// <summary>
        /// Components that awake before the MainComponent find it in the scene.
        /// </summary>
        public static MainComponent GetInstance()
        {
            if (_instance == null)
            {
                FindObjectOfType<MainComponent>().Awake();
            }

            return _instance;
        }

        public static bool IsIos()
        {
            return DevicePlatform.GetInstance().Platform == DevicePlatform.Apple;
        }

        public static bool IsAndroid()
        {
            return DevicePlatform.GetInstance().Platform == DevicePlatform.Google;
        }

        protected override void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }

            if (IsInitialized)
            {
                return;
            }

            _instance = this;
            DontDestroyOnLoad(gameObject);

            Initialize(new MainContext(MainContextIdentifier.Main, this, ProjectInformation.Backend).Initialize(ProjectInformation));

            Router.GetInstance().Initialize((int)DefaultRoute);
            TimerFactory.Instance.Initialize(Clock);
        }

        protected virtual void Start()
        {
            if (_instance != this)
            {
                return;
            }

            Notify(new CommandNotification(this, NoteTypes.MainComponentInitialized));
        }

        protected virtual void Update()
        {
            if (_instance != this)
            {
                return;
            }

            Context.ExecuteSynchronized();

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                var handler = HardBackButtonClicked;
                if (handler != null)
                {
                    handler();
                }
            }
        }
    }
}
