namespace Priletro.Games.GameTwo.Shared.Routing
{
    /// <summary>
    /// A screen the Router can switch to: On when it becomes the route's target, Off when another
    /// target replaces it.
    /// </summary>
    public interface IRouteTarget
    {
        RouteTypes RouteType { get; }

        /// <summary>
        /// Opens on top of the active target, which stays on; only Close leaves it.
        /// </summary>
        bool IsOverlay { get; }

        /// <summary>
        /// Is written to the history, so Back and Close can return to it.
        /// </summary>
        bool IsArchivable { get; }

        bool IsNestedRouteTarget { get; }

        bool On(RouteEventArgs routeEvent);

        bool Off(RouteEventArgs routeEvent);
    }
}
