/*
 * Loads the developer scenes and a scene built from JSON on a reset engine and checks what they
 * log, show and move. Every log line is collected into _log, and each test advances frames at 1/30
 * second before checking objects by path. The constructor and Dispose both reset the engine and
 * the router, so no route target from one scene is still registered in the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace GameTwo.Tests.Developer
{
    [Collection("Engine")]
    public class DeveloperEntryTests : IDisposable
    {
        private readonly List<string> _log = new List<string>();

        public DeveloperEntryTests()
        {
            Fresh();
            // Subscribed after the reset, so the log starts empty for each test.
            Host.LogWritten += Listen;
        }

        public void Dispose()
        {
            Host.LogWritten -= Listen;
            Fresh();
        }

        private void Listen(LogType type, string message) => _log.Add(message);

        // The Router is one per process; each scene here registers its own targets.
        private static void Fresh()
        {
            Host.Reset();
            MainScene.ResetRouter();
        }

        private static bool Shown(string name) => Host.Find(name) != null;

        private static void Run(float seconds) => MainScene.Run(seconds, 1f / 30);

        [Fact]
        public void RoutingTestSceneStartsTheModuleAndItsButtonsSwitchTheTestTargets()
        {
            Assert.True(Host.LoadScene("RoutingTest"));
            Run(0.1f);
            Assert.Contains("RoutingTestModule.Start()", _log);

            Host.Click("CloseButton");
            Run(0.1f);
            // Closing keeps the routing test window up and must not log any exception.
            Assert.True(Shown("RoutingTestUi/Title"));
            Assert.DoesNotContain(_log, line => line.Contains("Exception"));

            Host.Click("LobbyButton");
            Run(0.1f);
            Host.Click("SettingsButton");
            Run(0.1f);
            // Settings opens on top of the lobby, and both stay visible.
            Assert.True(Shown("LobbyTestUi") && Shown("SettingsTestUi"));

            Host.Click("LobbyButton");
            Run(0.1f);
            // Going back to the lobby hides the settings window.
            Assert.True(Shown("LobbyTestUi") && !Shown("SettingsTestUi"));
        }

        [Fact]
        public void SandboxComponentsTickInterpolateCountFramesShowTheTrackAndCleanUp()
        {
            Assert.True(Host.LoadScene("Sandbox"));
            // The down arrow starts the timer interpolation in the sandbox.
            Host.Key("DownArrow");
            Run(0.5f);
            // Half a second into the interpolation the object is between x 3 and 7.
            Assert.InRange(Host.Find("TimerInterpolationTest").transform.position.x, 3f, 7f);
            var color = new TweenColor(Color.black, Color.white, 1f, Ease.Linear);
            var vector = new TweenVector(Vector3.zero, new Vector3(2, 4, 6), 1f, Ease.Linear);
            Run(0.5f);
            // The tweens start here, so after 0.5 of their 1 second they sit near halfway: green
            // about 0.5 and z about 3.
            Assert.InRange(color.EaseColor().g, 0.3f, 0.7f);
            Assert.InRange(vector.EaseVector().z, 2f, 4f);

            Run(1.5f); // back and forth once, and on its way back again
            Assert.InRange(Host.Find("TimerInterpolationTest").transform.position.x, 3f, 7f);
            Run(2.5f);
            Assert.Contains(_log, line => line.StartsWith("Timer Elapsed"));
            Assert.Contains("Game has started.", _log);
            // At 1/30 second steps the counter shows 29 or 30 frames per second.
            Assert.Matches("^(29|30) FPS$", Host.Find("Canvas/FPS").GetComponent<Text>().text);
            Assert.Equal("Track-Sandbox", Host.Find("CurrentTrack").GetComponent<Text>().text);
            // The particles object is gone by the end of the run.
            Assert.False(Shown("Particles"));
        }

        [Fact]
        public void ResultTickerWithoutResultsShowsTheFallbackAndScrolls()
        {
            // A ticker with no results and a text fallback; the main component is disabled so that
            // no startup module runs.
            const string scene = @"[{'name':'Main','components':[{'type':'MainComponent','enabled':false}]},
 {'name':'Ticker','components':[{'type':'RectTransform'},{'type':'EuroResultTickerUi','TickerSpeed':50,'MaxLatestResults':5,'TickerTextContainer':'@Ticker/Items',
   'FallbackElement':{'name':'Fallback','components':[{'type':'Text','text':'EURO'}]}}],
  'children':[{'name':'Items','components':[{'type':'HorizontalLayoutGroup'}]}]}]";
            var resources = Host.ResourcesRoot;
            // A temporary resources root holding a Scenes folder lets LoadScene find the JSON
            // file.
            Host.ResourcesRoot = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Scenes")).Parent.FullName;
            File.WriteAllText(Path.Combine(Host.ResourcesRoot, "Scenes", "Ticker.json"), scene);
            // The finally removes the temporary folder and restores the root even when the load
            // fails.
            try { Assert.True(Host.LoadScene("Ticker")); }
            finally { Directory.Delete(Host.ResourcesRoot, true); Host.ResourcesRoot = resources; }

            var ticker = (RectTransform)Host.Find("Ticker").transform;
            Assert.Equal(10, Host.Find("Ticker/Items").transform.childCount);
            Run(1f);
            // At a speed of 50 the ticker scrolls about 50 units left in one second, so x ends
            // near -50.
            Assert.InRange(ticker.anchoredPosition.x, -60f, -40f);
        }
    }
}
