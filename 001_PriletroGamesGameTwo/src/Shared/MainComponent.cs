/*
 * The MonoBehaviour of the Main scene that owns the app. On Awake it creates and initializes the
 * Main context, sets the Router's default route and hands the clock to the TimerFactory, and it
 * keeps itself across scene loads; a copy that comes with a reloaded Main scene removes itself.
 * Start sends its StartNote: MainComponentInitialized, which starts the startup module, unless the
 * scene names another (InitializeRoutingTestModuleCommand for the routing test). Every frame it runs the
 * actions queued through Synchronize and hands the Android back key to the HardBackButtonClicked
 * handler added last: the screen on top (an overlay, not the screen beneath it that stays on).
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

        /// <summary>
        /// The note Start sends.
        /// </summary>
        public NoteTypes StartNote = NoteTypes.MainComponentInitialized;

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

            Notify(new CommandNotification(this, StartNote));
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
                    var handlers = handler.GetInvocationList();
                    ((Action)handlers[handlers.Length - 1])();
                }
            }
        }
    }
}
