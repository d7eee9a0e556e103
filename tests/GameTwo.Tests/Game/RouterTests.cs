/*
 * Checks the router's history and route handling, first with bare targets and then through a scene
 * written as JSON. Routed gives each test a new router with Lobby as its default route, registers
 * the targets and executes each given route, asserting that each one succeeds. Shown advances one
 * frame and names which of three windows exist, and the last test drives it through opening and
 * closing a result window, going back and quitting.
 */
using System.IO;
using System.Linq;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine.StandIn;
using Xunit;

namespace GameTwo.Tests.Game
{
    [Collection("Engine")]
    public class RouterTests : System.IDisposable
    {
        /// <summary>
        /// Leaves a new router for the next test, since the router is one per process.
        /// </summary>
        public void Dispose() => MainScene.ResetRouter();

        private sealed class Target : IRouteTarget
        {
            /// <summary>
            /// Archivable and nested default to true and false; On and Off always accept.
            /// </summary>
            public Target(RouteTypes type, bool archivable = true, bool nested = false) { RouteType = type; IsArchivable = archivable; IsNestedRouteTarget = nested; }
            public RouteTypes RouteType { get; }
            public bool IsOverlay => false;
            public bool IsArchivable { get; }
            public bool IsNestedRouteTarget { get; }
            public bool On(RouteEventArgs routeEvent) => true;
            public bool Off(RouteEventArgs routeEvent) => true;
        }

        /// <summary>A fresh Router with the default route Lobby, the given targets and routes executed in turn.</summary>
        private static Router Routed(Target[] targets, params RouteTypes[] routes)
        {
            MainScene.ResetRouter();
            var router = Router.GetInstance().Initialize((int)RouteTypes.Lobby);
            foreach (var target in targets) router.AddRouteTarget(target);
            foreach (var type in routes) Assert.True(router.Execute(new Route(null, type, null)));
            return router;
        }

        [Fact]
        public void TheFirstRouteMayGoToANestedTarget()
        {
            // Routed asserts that executing Help succeeds even though it is a nested target.
            Routed(new[] { new Target(RouteTypes.Help, nested: true) }, RouteTypes.Help);
        }

        [Fact]
        public void BackOverOnlyNonArchivableEntriesGoesToTheDefaultRoute()
        {
            var router = Routed(new[] { new Target(RouteTypes.Lobby), new Target(RouteTypes.SceneLoader, archivable: false), new Target(RouteTypes.Game, archivable: false) },
                RouteTypes.SceneLoader, RouteTypes.Game, RouteTypes.Back);
            // Back skips the scene loader and game entries, which are not archivable, and lands on
            // the default Lobby.
            Assert.Equal(RouteTypes.Lobby, router.ActiveRouteTarget.RouteType);
        }

        [Fact]
        public void RemovingATargetKeepsTheOrderOfTheHistory()
        {
            var help = new Target(RouteTypes.Help);
            var router = Routed(new[] { new Target(RouteTypes.Lobby), help, new Target(RouteTypes.Highscore) }, RouteTypes.Lobby, RouteTypes.Help, RouteTypes.Highscore);
            router.RemoveRouteTarget(help);
            // The removed Help entry is skipped, so Back from Highscore goes to Lobby.
            Assert.True(router.Execute(new Route(null, RouteTypes.Back, null)));
            Assert.Equal(RouteTypes.Lobby, router.ActiveRouteTarget.RouteType);
        }

        private const string Scene = @"[{'name':'Main','components':[{'type':'MainComponent'}]},
 {'name':'RoutingTestUi','components':[{'type':'RoutingTestUi','TargetRouteType':'RoutingTest','LobbyTestUi':'@Lobby','SettingsTestUi':'@Help','GameResultTestUi':'@Result'}]},
 {'name':'Lobby','active':false,'components':[{'type':'LobbyTestUi','TargetRouteType':'Lobby'}]},
 {'name':'Help','active':false,'components':[{'type':'SettingsTestUi','TargetRouteType':'Help'}]},
 {'name':'Result','active':false,'components':[{'type':'GameResultTestUi','TargetRouteType':'GameResult'}]}]";

        private static string Shown()
        {
            // One frame lets the windows switch before they are looked up.
            Host.Frame(0.1f);
            return string.Join(" ", new[] { "Lobby", "RoutingTestUi", "Result" }.Where(name => Host.Find(name) != null));
        }

        [Fact]
        public void SwitchesWindowsOpensAndClosesAnOverlayAndGoesBackToTheDefaultThenQuits()
        {
            Host.Reset();
            var resources = Host.ResourcesRoot;
            Host.ResourcesRoot = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Scenes")).Parent.FullName;
            File.WriteAllText(Path.Combine(Host.ResourcesRoot, "Scenes", "Routing.json"), Scene);
            Host.LoadScene("Routing");
            // The scene is already loaded, so the temporary folder can go and the old root
            // returns.
            Directory.Delete(Host.ResourcesRoot, true);
            Host.ResourcesRoot = resources;
            var main = MainComponent.GetInstance();
            main.enabled = false; // its Start would run the startup module, which is not part of this test
            main.Notify(new CommandNotification(main, NoteTypes.InitializeRoutingTestModuleCommand));
            var router = Router.GetInstance();
            Route To(RouteTypes type) => new Route(null, type, null);

            // Initializing the module routes to its own target, so only RoutingTestUi shows.
            Assert.Equal("RoutingTestUi", Shown()); // the module's start routes to its own target

            Assert.True(router.Execute(To(RouteTypes.GameResult)));
            // While the result window is open, routing to the lobby is refused.
            Assert.False(router.Execute(To(RouteTypes.Lobby)));
            Assert.Equal("RoutingTestUi Result", Shown());
            Assert.True(router.Execute(To(RouteTypes.Close)));
            Assert.Equal("RoutingTestUi", Shown());

            // Back goes to the default Lobby.
            Assert.True(router.Execute(To(RouteTypes.Back)));
            Assert.Equal("Lobby", Shown());
            Assert.False(Host.QuitRequested);
            // A second Back from the default route is refused and asks the host to quit, while the
            // lobby stays shown.
            Assert.False(router.Execute(To(RouteTypes.Back)));
            Assert.True(Host.QuitRequested);
            Assert.Equal("Lobby", Shown());
        }
    }
}
