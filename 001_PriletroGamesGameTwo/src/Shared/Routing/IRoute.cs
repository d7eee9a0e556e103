/*
 * Describes a route by its type, data and source target.
 */
namespace Priletro.Games.GameTwo.Shared.Routing
{
    public interface IRoute
    {
        RouteTypes Type { get; }
        object Data { get; }
        IRouteTarget Source { get; }
    }
}
