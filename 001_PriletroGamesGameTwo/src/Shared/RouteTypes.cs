/*
 * Names the routes that RoutableUi asks for and IRouteTarget answers to. MessageBoxUi and
 * OfflineOverlayUi fetch their windows from the MainCanvas with None.
 */
namespace Priletro.Games.GameTwo.Shared
{
    public enum RouteTypes
    {
        // meta routes, resolved by the Router
        None,
        Back,
        Open,
        Close,
        Retry,
        Continue,
        Accept,
        Decline,

        // route targets
        Ambassadors,
        FacebookLogin,
        Game,
        GamePause,
        GameResult,
        Help,
        Highscore,
        Lobby,
        RoutingTest,
        SceneLoader,
        Social,
        Startup,
        Tutorial,
        Welcome
    }
}
