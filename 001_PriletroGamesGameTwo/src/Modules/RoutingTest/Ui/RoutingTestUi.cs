namespace Priletro.Games.GameTwo.Modules.RoutingTest.Ui
{
    using UnityEngine;
    using UnityEngine.UI;
    using Tordedex.Oase.Reflections;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Ui;

    /// <summary>
    /// RoutingTestUi.
    /// </summary>
    public class RoutingTestUi : WindowUi
    {
        #region Unity

        public VerticalLayoutGroup ButtonContainer;

        public LobbyTestUi LobbyTestUi;

        public SettingsTestUi SettingsTestUi;

        public GameResultTestUi GameResultTestUi;
 

        #endregion Unity

        #region Constructors

        public RoutingTestUi()
            : base()
        {
        }

        public override void Initialize(MainContext context)
        {
            if (this.IsInitialized)
            {
                return;
            }

            base.Initialize(context);

            this.InitializeButtons();
        }

        #endregion

        #region Internal usage

        /// <summary>
        /// Initialize the routable buttons.
        /// </summary>
        private void InitializeButtons()
        {
            for (int i = 0; i < this.ButtonContainer.transform.childCount; i++)
            {
                RoutableButtonUi button = this.ButtonContainer.transform.GetChild(i).GetComponent<RoutableButtonUi>();
                button.ExecuteRoute += UiExecuteRouteClicked;
                button.Initialize(this.Context);
            }
        }

        /// <summary>
        /// Called when a routable button executes a route.
        /// </summary>
        /// <param name="source">The <see cref="RoutableUi"/> instance containing the event data.</param>
        /// <param name="routeType">The <see cref="RouteTypes"/> to route to.</param>
        /// <param name="data">The data to pass with the route.</param>
        private void UiExecuteRouteClicked(RoutableUi source, RouteTypes routeType, object data)
        {
            this.OnExecuteRoute(routeType, data);
        }

        #endregion
    }
}
