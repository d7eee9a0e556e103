/*
 * Mediator for the routing test window that also builds the three child test mediators. Initialize
 * runs the base setup, marks itself modal, and initializes its RoutingTestUi, which hooks the
 * RoutableButtonUi on each child of ButtonContainer so that a click calls OnExecuteRoute. It then
 * creates the lobby, settings and game result mediators over the matching RoutingTestUi fields,
 * passes each of them its own InitSettings, and finally runs ExecuteRoute with its RouteType.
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
    /// RoutingTestMediator factory entry.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class RoutingTestMediator : AbstractUiMediator<RoutingTestUi>
    {
        #region Constructors

        public RoutingTestMediator(MainContext context)
            : base(context)
        {
        }

        public RoutingTestMediator(MainContext context, string name)
            : base(context, name)
        {
        }

        public RoutingTestMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
        }

        #endregion

        #region IMediator implementation

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (this.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            // Settings
            this.IsModal = true;

            // Initializations
            this.Ui.Initialize(this.Context);
            // The children are created before ExecuteRoute so that whichever of them the route
            // reaches is already initialized. Each receives the settings held in InitSettings
            // rather than a fresh value.
            this.Context.GetMediator<LobbyTestMediator>("LobbyTestMediator", this.Ui.LobbyTestUi).Initialize(this.InitSettings);
            this.Context.GetMediator<SettingsTestMediator>("SettingsTestMediator", this.Ui.SettingsTestUi).Initialize(this.InitSettings);
            this.Context.GetMediator<GameResultTestMediator>("GameResultTestMediator", this.Ui.GameResultTestUi).Initialize(this.InitSettings);
            this.ExecuteRoute(this.RouteType);

            return this;
        }

        #endregion IMediator implementation
    }
    #endregion FactoryEntry
}
