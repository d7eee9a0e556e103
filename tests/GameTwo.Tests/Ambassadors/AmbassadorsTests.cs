/*
 * Runs the Main scene on a Host against a local HttpListener that answers the ping, register,
 * token and welcome requests, and checks the Ambassadors screen and SkillController. Each scene
 * test goes through Start, which loads the scene with this instance's prefs file, waits for the
 * lobby and presses PlayButton. Within one test the listener and the prefs file are shared by all
 * Starts, which lets the first test see its choice again after Host.Shutdown. Dispose closes the
 * listener, turns log echo back on and resets the router.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.Highscore.Mediators;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine.StandIn;
using Xunit;

using static GameTwo.Tests.MainScene;
namespace GameTwo.Tests.Ambassadors
{
    /// <summary>The Main scene against a small backend, on the Ambassadors screen.</summary>
    [Collection("Engine")]
    public class AmbassadorsTests : IDisposable
    {
        private readonly HttpListener _server = new HttpListener();
        /// <summary>
        /// Temporary file passed to every Load of this instance, so a later Start of the same test
        /// reads what an earlier one stored.
        /// </summary>
        private readonly string _prefs = Path.GetTempFileName();
        /// <summary>
        /// Set by the first Start and kept, so later Starts of the same test neither start the
        /// listener again nor change the address.
        /// </summary>
        private string _url;

        public AmbassadorsTests() => File.WriteAllText(_prefs, "{\"IsFirstLogin\": -1}");

        public void Dispose() { _server.Close(); Host.EchoLog = true; ResetRouter(); }


        private void Start()
        {
            Host.EchoLog = false;
            Load(_prefs, prefs: null);
            // The handler reads _url when a request comes in, after this assignment, so the
            // register reply names this same listener as the game's URL; any other path gets 404.
            _url ??= Loopback.Start(_server, (request, body) => request.Url.AbsolutePath switch
            {
                "/v1/auth/ping" => (200, "{}"),
                "/v1/auth/register" => (200, "{\"accountUser\":\"u\",\"accountPassword\":\"p\",\"game\":{\"uuid\":\"5d1c7a52-3b8e-4c43-9a51-6f0e2f0b7a11\",\"minClientVersion\":\"1.0.0\",\"url\":\"" + _url + "\"}}"),
                "/oauth/token" => (200, "{\"access_token\":\"t\",\"token_type\":\"bearer\",\"expires_in\":3600}"),
                "/v1/gametwo/welcome" => (200, "{\"euroMatches\":{\"matches\":[]},\"nationHighscore\":{\"scores\":[]}}"),
                _ => (404, "{}"),
            }).TrimEnd('/');
            MainComponent.GetInstance().ProjectInformation.URL = _url;
            // Runs 0.1 s frames until the route reaches Lobby, giving up after 30 s of real time
            // and sleeping 2 ms between frames.
            for (var end = DateTime.UtcNow.AddSeconds(30); Active != RouteTypes.Lobby && DateTime.UtcNow < end; System.Threading.Thread.Sleep(2)) Host.Frame(0.1f);
            Host.Click("PlayButton");
            Host.Frame(0.1f);
            Assert.Equal(RouteTypes.Ambassadors, Active);
        }

        [Fact]
        public void TheChosenAmbassadorIsSavedAndStillSelectedAtTheNextStart()
        {
            Start();
            Host.Click("GeertDeVlieger");
            // RightButton steps to the next ambassador: from GeertDeVlieger it gives
            // MichaelKonsel.
            Host.Click("RightButton");
            Assert.Equal(AmbassadorTypes.MichaelKonsel, GameStats.Instance.Ambassador);
            // The host is shut down and GameStats cleared before the second Start, so the
            // selection seen afterwards does not come from the running scene or the old stats.
            Host.Shutdown();
            GameStats.ClearInstance();
            Start();
            Assert.Contains("Ambassadors/MichaelKonsel [toggle on]", Host.DescribeScreen());
            Assert.Equal(AmbassadorTypes.MichaelKonsel, GameStats.Instance.Ambassador);
            Host.Click("RightButton"); // next from the saved one, the last, is the first
            Assert.Equal(AmbassadorTypes.OliverKahn, GameStats.Instance.Ambassador);
        }

        [Fact]
        public void EachStartButtonRoutesToTheSceneLoaderWithItsRunType()
        {
            foreach (var (button, type) in new[] { ("StartButton", RunTypes.Normal), ("TrainingButton1", RunTypes.Training), ("StartTutorialButton", RunTypes.Tutorial) }) // the tutorial last: it saves IsFirstLogin
            {
                Start();
                // Cleared so the check below shows that the button itself set the run type.
                GameStats.Instance.RunType = RunTypes.None;
                // Training is reached through TrainingSelectionButton first.
                if (type == RunTypes.Training) Host.Click("TrainingSelectionButton");
                Assert.Null(Host.Click(button));
                Assert.Equal(RouteTypes.SceneLoader, Active);
                Assert.Equal(type, GameStats.Instance.RunType);
                Assert.Equal(type == RunTypes.Tutorial, MainComponent.GetInstance().Context.GetProxy<BackendProxy>().IsFirstLogin);
            }
            // GameStats is not cleared between the iterations, so this checks the value left after
            // all three.
            Assert.Equal(1, GameStats.Instance.TrackListId);
        }

        [Fact]
        public void AReplayTakesTheListedRunsSeedAndAmbassador()
        {
            Start();
            Host.Click("PeterSchmeichel");
            GameStats.ClearInstance(); // as at the end of a run
            // Going Back and then routing to Ambassadors with a ReplaySeedContainer puts seed 42
            // and module range 3 into CoreGameProxy and selects PeterSchmeichel, though GameStats
            // was just cleared.
            Router.GetInstance().Execute(new Route(null, RouteTypes.Back, null));
            Router.GetInstance().Execute(new Route(null, RouteTypes.Ambassadors, new ReplaySeedContainer { Seed = 42, ModuleRange = 3, Ambassador = Ambassador.PeterSchmeichel }));
            var game = MainComponent.GetInstance().Context.GetProxy<CoreGameProxy>();
            Assert.Equal((42L, 3), (game.Seed, game.ModuleRange));
            Assert.Equal(AmbassadorTypes.PeterSchmeichel, GameStats.Instance.Ambassador);
            Host.Click("MichaelKonsel");
            Router.GetInstance().Execute(new Route(null, RouteTypes.Back, null));
            // This replay has no seed, yet the listed ambassador still replaces MichaelKonsel,
            // clicked just before.
            Router.GetInstance().Execute(new Route(null, RouteTypes.Ambassadors, new ReplaySeedContainer { Ambassador = Ambassador.PeterSchmeichel }));
            Assert.Contains("Ambassadors/PeterSchmeichel [toggle on]", Host.DescribeScreen());
            Assert.Equal(AmbassadorTypes.PeterSchmeichel, GameStats.Instance.Ambassador);
        }

        [Fact]
        public void TheRunsAmbassadorAppliesItsSkills()
        {
            var ball = new BallSettings { AirControlFactor = 0.5f };
            var score = new ScoreSettings { MultiplierIncreasePerCcc = 0.1f };
            var skills = new SkillController(new[] {
                new SkillConfig { Ambassador = AmbassadorTypes.OliverKahn, Properties = new SkillProperty[0] },
                new SkillConfig { Ambassador = AmbassadorTypes.PeterSchmeichel, Properties = new[] { new SkillProperty { Type = SkillProperty.PropertyType.AirControl, Value = 0.9f } } },
                new SkillConfig { Ambassador = AmbassadorTypes.GeertDeVlieger, Properties = new[] { new SkillProperty { Type = SkillProperty.PropertyType.CccMultiplier, Value = 0.3f } } } },
                ball, new TimeScaleSettings(), score);
            GameStats.Instance.Ambassador = AmbassadorTypes.PeterSchmeichel;
            // PeterSchmeichel's AirControl 0.9 replaces the base 0.5, and the CCC multiplier keeps
            // its base 0.1 since his config has no such property.
            skills.ActivateSkill(GameStats.Instance.Ambassador); // as GameController.InitializeGame
            Assert.Equal((0.9f, 0.1f), (ball.AirControlFactor, (float)score.MultiplierIncreasePerCcc));
            // Switching to GeertDeVlieger puts AirControl back to its base 0.5 and sets the
            // multiplier to 0.3.
            skills.ActivateSkill((AmbassadorTypes)(int)(object)AmbassadorTypes.GeertDeVlieger); // as GameController.AmbassadorChanged
            Assert.Equal((0.5f, 0.3f), (ball.AirControlFactor, (float)score.MultiplierIncreasePerCcc));
        }

        [Fact]
        public void SwitchingToAnAmbassadorListedBeforeKeepsItsSkillOfTheSameKind()
        {
            var ball = new BallSettings { AirControlFactor = 0.5f };
            var skills = new SkillController(new[] {
                new SkillConfig { Ambassador = AmbassadorTypes.PeterSchmeichel, Properties = new[] { new SkillProperty { Type = SkillProperty.PropertyType.AirControl, Value = 0.9f } } },
                new SkillConfig { Ambassador = AmbassadorTypes.GeertDeVlieger, Properties = new[] { new SkillProperty { Type = SkillProperty.PropertyType.AirControl, Value = 0.7f } } } },
                ball, new TimeScaleSettings(), new ScoreSettings());
            // GeertDeVlieger's 0.7 is replaced by PeterSchmeichel's 0.9 when he, listed first, is
            // activated after; neither the base 0.5 nor 0.7 remains.
            skills.ActivateSkill(AmbassadorTypes.GeertDeVlieger);
            skills.ActivateSkill(AmbassadorTypes.PeterSchmeichel);
            Assert.Equal(0.9f, ball.AirControlFactor);
        }
    }
}
