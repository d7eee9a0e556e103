using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Ui
{
    public delegate void ExecuteRouteHandler(RoutableUi source, RouteTypes routeType, object data);

    /// <summary>
    /// A view that asks for routes: a button for the route it leads to, a window for the route it
    /// represents. Its mediator executes them.
    /// </summary>
    public abstract class RoutableUi : BaseUi
    {
        public RouteTypes TargetRouteType;

        public event ExecuteRouteHandler ExecuteRoute;

        protected void OnExecuteRoute(RouteTypes routeType, object data = null)
        {
            var handler = ExecuteRoute;
            if (handler != null)
            {
                handler(this, routeType, data);
            }
        }
    }
}
