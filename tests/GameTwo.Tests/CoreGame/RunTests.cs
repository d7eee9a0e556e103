/*
 * Plays runs of the Game scene through the main scene, the router and simulated touches, while a
 * loopback HTTP listener stands in for the backend. The run's state is read from log lines: Listen
 * parses every state transition into _state and collects track id lines, and Until advances frames
 * until a condition holds or reports the last state seen. Boot resets the track generator and
 * score singletons, loads the prefs file and points the project URL at the listener before routing
 * into a run. Start adds the press that moves the run from Starting to Running.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.Coins;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

using static GameTwo.Tests.MainScene;
namespace GameTwo.Tests.CoreGame
{
    /// <summary>Runs of the Game scene, started as the player starts them, against a small backend.</summary>
    [Collection("Engine")]
    public class RunTests : IDisposable
    {
        /// <summary>
        /// Serves the backend requests of every boot in one test; Dispose closes it.
        /// </summary>
        private readonly HttpListener _server = new HttpListener();
        /// <summary>
        /// Prefs file shared by the boots of one test, so that a later boot sees what an earlier
        /// one saved.
        /// </summary>
        private readonly string _prefs = Path.GetTempFileName();
        /// <summary>
        /// _puts holds the bodies of PUT requests, which arrive on the listener's thread; _ids
        /// holds every log line that starts with "generated ids".
        /// </summary>
        private readonly List<string> _puts = new List<string>(), _ids = new List<string>();
        /// <summary>
        /// _url is set by the first Boot and reused by later ones; _state is the last state parsed
        /// from the log.
        /// </summary>
        private string _url, _state;

        public RunTests() => Host.LogWritten += Listen;
        public void Dispose() { Host.LogWritten -= Listen; _server.Close(); Host.EchoLog = true; }

        private void Listen(LogType type, string m)
        {
            // Takes the text between "--> <b>" and the next '<': a line ending in "-->
            // <b>Running</b>" sets _state to "Running".
            if (m.Contains("--> <b>")) _state = m.Split("--> <b>")[1].Split('<')[0];
            if (m.StartsWith("generated ids")) _ids.Add(m);
        }

        private static GameController Game => UnityEngine.Object.FindObjectOfType<GameController>();
        private static Transform Ball => Host.Find("Ball").transform;
        /// <summary>
        /// Nulls the private static _instance field so that the next access builds a new singleton;
        /// a type without that field makes GetField return null and this line throw.
        /// </summary>
        private static void Clear(Type t) => t.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        /// <summary>
        /// Steps in 1/30 second frames for up to 30 seconds by default; on timeout the message
        /// names the state the run was stuck in.
        /// </summary>
        private void Until(Func<bool> done, float seconds = 30) => RunUntil(done, () => "timed out in state " + _state, 1 / 30f, seconds);
        private static void Run(float seconds) => MainScene.Run(seconds, 1 / 30f);

        /// <summary>Starts the program; a later start goes from the lobby through the scene loader into a run.</summary>
        private void Boot(bool firstStart = false, Action beforeRun = null)
        {
            // Both singletons are cleared before loading so that a second boot in the same test
            // starts with new tracks and an empty score.
            Clear(typeof(TrackGenerator)); GameStats.ClearInstance();
            _state = null;
            Host.EchoLog = false;
            // A first start loads the prefs as "{}", so no earlier save is read; a later start
            // keeps whatever the file holds.
            if (firstStart) Load(_prefs, "{}"); else Load(_prefs);
            if (_url == null) Serve();
            // Must be set before the lobby is reached, since the backend calls of the startup go
            // to this URL.
            MainComponent.GetInstance().ProjectInformation.URL = _url;
            if (!firstStart)
            {
                Until(() => Active == RouteTypes.Lobby);
                // The hook runs once the lobby is up and before the Game scene is loaded, so
                // settings it changes are in place when the run begins.
                beforeRun?.Invoke();
                Router.GetInstance().Execute(new Route(null, RouteTypes.SceneLoader, "Game"));
            }
            // A first start goes into the tutorial instead of the lobby, so it waits for a
            // different state.
            Until(() => _state == (firstStart ? "TutorialStart" : "Starting"));
        }

        private void Start()
        {
            Boot();
            // The start prompt must be on screen before the press that starts the run.
            Assert.Contains("\"Hold to start\"", Host.DescribeScreen());
            Host.Press(360, 200);
            Until(() => _state == "Running");
        }

        /// <summary>
        /// Answers each request by path: PUTs are recorded and echoed with 200, highscore posts get
        /// 201, and register, token and welcome get canned JSON. Ping gets 200 and any other path
        /// 404, both with "{}". The register answer puts the listener's own URL back into the game
        /// data.
        /// </summary>
        private void Serve() => _url = Loopback.Start(_server, (request, text) =>
        {
            var path = request.Url.AbsolutePath;
            // The lock guards the list against the test thread, which reads _puts while requests
            // are still arriving.
            if (request.HttpMethod == "PUT") { lock (_puts) _puts.Add(text); return (200, text); }
            if (path.EndsWith("/highscore/")) return (201, text);
            text = path.EndsWith("/register") ? "{\"accountUser\":\"u\",\"accountPassword\":\"p\",\"game\":{\"uuid\":\"5d1c7a52-3b8e-4c43-9a51-6f0e2f0b7a11\",\"minClientVersion\":\"1.0.0\",\"url\":\"" + _url + "\"}}"
                : path.EndsWith("/token") ? "{\"access_token\":\"t\",\"token_type\":\"bearer\",\"expires_in\":3600}"
                : path.EndsWith("/welcome") ? "{\"euroMatches\":{\"matches\":[]},\"nationHighscore\":{\"scores\":[]}}" : null;
            return text == null ? (path.EndsWith("/ping") ? 200 : 404, "{}") : (200, text);
        }, (request, response) =>
        {
            // Gives each created highscore a new address under the posted path, built from a fresh
            // Guid.
            if (request.HttpMethod != "PUT" && request.Url.AbsolutePath.EndsWith("/highscore/")) response.AddHeader("Location", _url + request.Url.AbsolutePath + Guid.NewGuid());
        }).TrimEnd('/');

        private void Spawn(string pickup, float ahead) =>
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Pickups/" + pickup), Ball.position + new Vector3(0, 0, ahead), Quaternion.identity);

        [Fact]
        public void HoldingStartsACountdownThenTheBallRollsOnAndTracksAreGeneratedAhead()
        {
            Boot();
            Host.Press(360, 200);
            Run(1);
            // One second after the press the countdown is still running, so the state is still
            // Starting and the timer text is shown.
            Assert.Equal("Starting", _state);
            Assert.Contains("TimerText \"", Host.DescribeScreen());
            Until(() => _state == "Running");
            Run(3);
            Assert.InRange(Ball.position.z, 80, 110);
            // The first spawned track shows that generation runs ahead of the ball.
            Assert.Contains(Host.Find("Tracks").GetComponentsInChildren<Track>(), t => t.name == "Spawned-Track-1");
        }

        [Fact]
        public void TheBallFollowsTheFingerAndJumpsOnRelease()
        {
            Start();
            Host.Move(60, 200);
            Run(1);
            // The ball follows the pointer: x 60 of a 720 wide press area puts it well left of
            // centre, x 660 well right.
            Assert.True(Ball.position.x < -2);
            Host.Move(660, 200);
            Run(1);
            Assert.True(Ball.position.x > 2);
            Host.Release();
            Run(0.3f);
            Assert.True(Ball.position.y > 1);
        }

        [Fact]
        public void CoinsAndPowerUpsRaiseTheScoreTheLivesAndTheMultipliers()
        {
            Start();
            Run(3);
            // Three seconds of running collect either plain coins or combo coins.
            Assert.True(GameStats.Instance.Score.Coins + GameStats.Instance.Score.ComboCoins > 0);
            Spawn("ExtraLife", 3); Spawn("ScoreMultiplier", 5); Spawn("CountryCoin", 7); Spawn("Magnet", 9);
            Run(0.6f);
            var score = GameStats.Instance.Score;
            // Lives go from the starting 3 to 4 through the extra life; the multiplier, the
            // country coin count and the power-up count are checked in the same tuple.
            Assert.Equal((4, 1.5f, 1, 2), (Game.Lives, score.CountryBorderMultiplier, (int)score.CountryCoinCount, score.PowerUpCount));
            Assert.True(Host.Find("Ball/MagnetBall").activeSelf);
        }

        [Fact]
        public void CrossingABorderSpeedsTheGameUpAndRaisesTheMultiplier()
        {
            Start();
            Ball.position = new Vector3(0, 0.5f, 525);
            // A single frame after moving the ball is enough for the speed and multiplier changes
            // to happen.
            Host.Frame(1 / 30f);
            Assert.Equal((1.05f, 1.5f, 1), (Time.timeScale, GameStats.Instance.Score.CountryBorderMultiplier, GameStats.Instance.Score.CountryBordersCrossed));
        }

        [Fact]
        public void FallingBehindTheCameraLosesALifeAndTheBallRespawns()
        {
            Start();
            // Puts the ball below the track level, at the camera's depth.
            Ball.position = new Vector3(0, -3, Camera.main.transform.position.z);
            Host.Frame(1 / 30f);
            // One frame is enough to enter Respawning and drop from 3 lives to 2.
            Assert.Equal(("Respawning", 2), (_state, Game.Lives));
            Assert.NotNull(Host.Find("Tracks/RESPAWN-Track"));
            Until(() => _state == "Running");
            // After respawning the ball is ahead of the camera again.
            Assert.True(Ball.position.z > Camera.main.transform.position.z);
        }

        [Fact]
        public void PauseStopsTimeAndResumeCountsDownAndGoesOn()
        {
            Start();
            // Click returns null when the button was found and clicked.
            Assert.Null(Host.Click("PauseButton"));
            Run(1);
            // While paused the time scale is 0.
            Assert.Equal(("Paused", 0f), (_state, Time.timeScale));
            Assert.Null(Host.Click("ResumeButton"));
            Until(() => _state == "Running");
            Assert.Equal(1f, Time.timeScale);
            // After resuming, the ball is back at speed, not starting from rest.
            Assert.True(Ball.GetComponent<Rigidbody>().velocity.z > 20);
        }

        [Fact]
        public void RestartBeginsAgainAndCancelReturnsToTheLobby()
        {
            Start();
            Run(2);
            Host.Click("PauseButton");
            Host.Click("RestartButton");
            Run(0.1f);
            // Restart resets the distance to 0 and goes back to the countdown.
            Assert.Equal(("Starting", 0), (_state, GameStats.Instance.Score.Distance));
            Until(() => _state == "Running");
            Host.Click("PauseButton");
            Host.Click("CancelButton");
            Until(() => Active == RouteTypes.Lobby);
            // Cancel routes to the lobby and the game controller is gone.
            Assert.Null(Game);
        }

        [Fact]
        public void LosingAllLivesShowsTheResultAndSubmitsTheScore()
        {
            Start();
            Run(3);
            // Each lost life sends the run through Respawning, so the loop waits for Running
            // before dropping the ball again; the third loss ends the run.
            for (var lives = 3; lives > 0; lives--)
            {
                Until(() => _state == "Running");
                Ball.position = new Vector3(0, -3, Camera.main.transform.position.z);
                Run(0.1f);
            }
            Until(() => Active == RouteTypes.GameResult);
            // The score is submitted by a PUT, and its body holds the final score.
            Until(() => _puts.Count > 0);
            var score = GameStats.Instance.Score.FinalScore;
            Assert.True(score > 0);
            Assert.Contains("\"score\":" + score, _puts[0]);
            var de = CultureInfo.CreateSpecificCulture("de-DE");
            // The screen shows the score with German grouping, so 12345 reads "12.345"; Until
            // waits for the count-up to reach it.
            Until(() => Host.DescribeScreen().Contains("GameEndUi/FinalScoreText \"" + score.ToString("N0", de) + "\""));
            Assert.Contains("GameEndUi/SubscoreUi/TotalBonusScoreText \"" + GameStats.Instance.Score.BonusScore.ToString("N0", de) + "\"", Host.DescribeScreen());
            // Clicks until the button exists; Continue starts a new run with a zero final score.
            Until(() => Host.Click("ContinueButton") == null);
            Run(0.1f);
            Assert.Equal(("Starting", 0), (_state, GameStats.Instance.Score.FinalScore));
        }

        [Fact]
        public void MichaelKonselsSkillMakesACoinWorthMoreThanTheBaseCoin()
        {
            Start();
            // Moves the ball sideways, puts a trigger coin where the ball is and returns how many
            // combo coins one frame added.
            int Coin()
            {
                var before = GameStats.Instance.Score.CoinCombo.Coins;
                Ball.position += new Vector3(-1.5f, 0, 0);
                var coin = new GameObject("TestCoin");
                coin.AddComponent<SphereCollider>().isTrigger = true;
                coin.AddComponent<Coin>().transform.position = Ball.position;
                Host.Frame(1 / 30f);
                return GameStats.Instance.Score.CoinCombo.Coins - before;
            }
            var plain = Coin();
            // Notifies the main context that the ambassador changed, which must raise the worth of
            // the next coin.
            MainComponent.GetInstance().Context.Notify(new DelegateNotification(null, NoteTypes.AmbassadorChanged, AmbassadorTypes.MichaelKonsel));
            Assert.True(Coin() > plain);
        }

        [Fact]
        public void AFirstStartPlaysTheTutorialToItsEnd()
        {
            Boot(firstStart: true);
            Run(0.1f);
            Host.Click("NextButton");
            Host.Click("NextButton");
            // Two Next clicks and a click on the pages area end the tutorial pages and leave the
            // run in Starting.
            Host.Click("Pages");
            Assert.Equal("Starting", _state);
            Host.Press(360, 200);
            Until(() => _state == "TutorialEnd");
            Until(() => Active == RouteTypes.GameResult);
            Until(() => Host.Click("EndTutorialButton") == null);
            // Ending the tutorial goes to the login route and saves IsFirstLogin as -1 in the
            // prefs file.
            Assert.Equal(RouteTypes.FacebookLogin, Active);
            Assert.Contains("\"IsFirstLogin\": -1", File.ReadAllText(_prefs));
        }

        [Fact]
        public void TheSameSeedGivesTheSameTrackOrderAndATrainingRunTakesItsTrackList()
        {
            // Seed 42 is set before the run, so the first generated ids come from that seed.
            Boot(beforeRun: () => MainComponent.GetInstance().Context.GetProxy<CoreGameProxy>().Seed = 42);
            Host.Press(360, 200);
            Until(() => _state == "Running");
            Host.Click("PauseButton");
            Host.Click("RestartButton");
            // A restart with the same seed logs the same ids as the first run.
            Assert.Equal(_ids[0], _ids.Last());
            // Reads the character at index 15 of the first id line as a digit from 0 to 2 and maps
            // it to the prefab name expected for the first spawned track.
            var first = new[] { "Coins", "Gap", "Blocks" }[_ids[0][15] - '0'];
            Assert.Equal(first, Host.Find("Tracks/Spawned-Track-0").GetComponent<Track>().PrefabName);
            // A training run with track list 1 must take its first track from that list instead of
            // the seeded order.
            Boot(beforeRun: () => { GameStats.Instance.RunType = RunTypes.Training; GameStats.Instance.TrackListId = 1; });
            Assert.Equal("Blocks", Host.Find("Tracks/Spawned-Track-0").GetComponent<Track>().PrefabName);
        }

        [Fact]
        public void RestartingWithAnExtraLifeStartsAgainWithThreeLivesAndLosesNone()
        {
            Start();
            Spawn("ExtraLife", 3);
            Run(0.6f);
            Assert.Equal(4, Game.Lives);
            Host.Click("PauseButton");
            Host.DescribeScreen(); // forgets the sounds heard so far
            Host.Click("RestartButton");
            Run(0.1f);
            // A restart sets the lives back to 3 without losing one, so no lost-life sound plays.
            Assert.Equal(("Starting", 3), (_state, Game.Lives));
            Assert.DoesNotContain("AudioManager/LiveLost", Host.DescribeScreen());
        }

        [Fact]
        public void ALongRunGoesOnWhenTheGeneratedTrackIdsAreUsedUp()
        {
            // a buffer of one id is used up as soon as a buffer of hundreds is in a long run
            Boot(beforeRun: () => { TrackGenerator.GetInstance().Configuration.GeneratedIdBufferLength = 1; MainComponent.GetInstance().Context.GetProxy<CoreGameProxy>().ModuleRange = 1; });
            Host.Press(360, 200);
            // A fourth spawned track shows that generation went on after the buffer was used up.
            Until(() => Host.Find("Tracks/Spawned-Track-3") != null);
        }
    }
}
