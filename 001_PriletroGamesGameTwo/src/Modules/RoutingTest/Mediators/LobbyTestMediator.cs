/*
 * Mediator for the lobby test window, created by RoutingTestMediator with the LobbyTestUi field of
 * RoutingTestUi. On initialization it runs the base setup, sets IsNestedRouteTarget to false (the
 * opposite of SettingsTestMediator), and initializes the UI with the context.
 */
namespace Priletro.Games.GameTwo.Modules.RoutingTest.Mediators
{
    using Priletro.Games.GameTwo.Modules.RoutingTest.Ui;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Shared.Mediators;
    using Tordedex.Oase.Mediators;
    using Tordedex.Oase.Reflections;

    #region FactoryEntry

    /// <summary>
    /// LobbyTestMediator factory entry.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class LobbyTestMediator : AbstractUiMediator<LobbyTestUi>
    {
        #region Constructors

        public LobbyTestMediator(MainContext context)
            : base(context)
        {
        }

        public LobbyTestMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public LobbyTestMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        #endregion

        #region IMediator implementation

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // A true result from ValidateIsInitialized returns the mediator unchanged, so the base
            // setup, the IsNestedRouteTarget setting and the UI initialization run only when the
            // check returns false.
            if (this.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Settings
            this.IsNestedRouteTarget = false;

            // Initializations
            this.Ui.Initialize(this.Context);

            return this;
        }

        #endregion IMediator implementation
    }
    #endregion FactoryEntry
}
