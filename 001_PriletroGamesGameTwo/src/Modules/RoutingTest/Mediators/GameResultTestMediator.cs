/*
 * Mediator for the game result test window, created by RoutingTestMediator with the
 * GameResultTestUi field of RoutingTestUi. On initialization it runs the base setup, marks itself
 * as an overlay through IsOverlay, and initializes its UI with the context.
 */
namespace Priletro.Games.GameTwo.Modules.RoutingTest.Mediators
{
    using Tordedex.Oase.Reflections;
    using Tordedex.Oase.Mediators;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Mediators;
    using Priletro.Games.GameTwo.Modules.RoutingTest.Ui;
    
    #region FactoryEntry

    /// <summary>
    /// GameResultTestMediator factory entry.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class GameResultTestMediator : AbstractUiMediator<GameResultTestUi>
    {
        #region Constructors

        public GameResultTestMediator(MainContext context)
            : base(context)
        {
        }

        public GameResultTestMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public GameResultTestMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        #endregion

        #region IMediator implementation

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // If ValidateIsInitialized returns true, the mediator returns itself, and the base
            // setup, the IsOverlay flag and the UI initialization below do not run.
            if (this.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Settings
            this.IsOverlay = true;

            // Initializations
            this.Ui.Initialize(this.Context);

            return this;
        }

        #endregion IMediator implementation
    }
    #endregion FactoryEntry
}
