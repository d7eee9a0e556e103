/*
 * Manages the routing test module's lifecycle. Initialize runs the base setup and logs; Start and
 * Stop toggle IsStarted and raise OnStarted or OnStopped; Stop ends by disposing the module. Start
 * and Stop both require IsInitialized and throw TypeInitializationException, carrying the full
 * type name, when it is not set, which is why InitializeRoutingTestModuleCommand calls Initialize
 * before Start.
 */
namespace Priletro.Games.GameTwo.Modules.RoutingTest
{
    using UnityEngine;
    using Tordedex.Oase.Reflections;
    using Tordedex.Oase.Modules;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Modules.RoutingTest.Mediators;
    using Priletro.Games.GameTwo.Modules.RoutingTest.Ui;
    
    /// <summary>
    /// RoutingTestModule factory entry.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class RoutingTestModule : BaseModule
    {
		#region IModule implementation

		public override IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // A true result from ValidateIsInitialized returns the module as is, skipping
            // base.Initialize and the log line.
            if (this.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Initializations
            Debug.Log("RoutingTestModule.Initialize()");

            return this;
        }

        public override void Start()
        {
            if (!this.IsInitialized)
            {
                throw new System.TypeInitializationException(this.GetType().FullName, null);
            }

            Debug.Log("RoutingTestModule.Start()");
            this.IsStarted = true;
            this.OnStarted();
        }

        public override void Stop()
        {
            if (!this.IsInitialized)
            {
                throw new System.TypeInitializationException(this.GetType().FullName, null);
            }

            Debug.Log("RoutingTestModule.Stop()");
            this.IsStarted = false;
            this.OnStopped();
            
            // Dispose follows OnStopped, so listeners see the stop before the module is disposed.
            // Once Stop returns, the instance has been disposed.
            this.Dispose();
        }

        #endregion IModule implementation

        #region Internal usage

        /// <summary>
        /// Gets or sets the RoutingTestMediator instance.
        /// </summary>
        /// <value>The RoutingTestMediator instance.</value>
        private RoutingTestMediator RoutingTestMediator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the RoutingTestUi instance.
        /// </summary>
        /// <value>The RoutingTestUi instance.</value>
        private RoutingTestUi RoutingTestUi
        {
            get;
            set;
        }

        #endregion Internal usage

        #region Constructors

        /// <summary>
        /// This is the only constructor, so the module must be created with a context, a name and a
        /// component.
        /// </summary>
        public RoutingTestModule(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {

        }

        /// <summary>
        /// Leaves all cleanup to the base implementation; the disposing branch adds no release
        /// steps of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Call base class implementation
            base.Dispose(disposing);

            if (disposing)
            {
            }
        }

        #endregion Constructors

    }
}
