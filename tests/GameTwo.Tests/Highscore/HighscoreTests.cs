/*
 * Opens the Main scene's highscore pages against a loopback HttpListener that answers the logon,
 * welcome, Facebook connect and highscore requests with fixed JSON, then reads the result from the
 * screen description. Each test calls Open, which reloads the scene with fresh prefs, points it at
 * the listener and clicks through the welcome overlay to the highscore selection. _rows sets what
 * the personal and social lists return and can change between two requests. Dispose closes the
 * listener, restores log echo, clears the Facebook login and resets the Router, so the next test
 * in the Engine collection inherits none of them.
 */
using System;
using System.Net;
using System.Reflection;
using Facebook.Unity;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine.StandIn;
using Xunit;

using static GameTwo.Tests.MainScene;
namespace GameTwo.Tests.Highscore
{
    /// <summary>The Highscore screen of the Main scene against a small backend with fixed lists (J15).</summary>
    [Collection("Engine")]
    public class HighscoreTests : IDisposable
    {
        /// <summary>
        /// _prefix is the listener's base URL without its trailing slash. It is used as the project
        /// URL and, with "/game" appended, as the game URL that register returns.
        /// </summary>
        private readonly HttpListener _server = new HttpListener();
        private readonly string _prefix;
        /// <summary>
        /// Comma-joined score objects placed inside the scores array of the personal and social
        /// answers; the empty default yields an empty list.
        /// </summary>
        private string _rows = "";

        public HighscoreTests()
        {
            _prefix = Loopback.Start(_server, Answer).TrimEnd('/');
            Host.EchoLog = false;
        }

        public void Dispose()
        {
            _server.Close();
            Host.EchoLog = true;
            // Clearing the variable and logging out keeps a later Open(facebook: false) from
            // starting logged in.
            Environment.SetEnvironmentVariable("FB_STANDIN_LOGGED_IN", null);
            FB.LogOut();
            ResetRouter();
        }

        [Fact]
        public void NationPageShowsTheRankingWithTheUsersNationAndContribution()
        {
            Open(facebook: true);
            Host.Click("NationHighscoreButton");
            // The contribution 1234 shows as "1.234". The nl row with 5000 must come before the
            // user's own de row, and just one "You" label may appear in the list.
            Until(() => Screen.Contains("PersonalContributionText \"1.234\""));
            Assert.True(Screen.IndexOf("ScoreText \"5.000\"") < Screen.IndexOf("ScoreText \"1.234\""));
            Assert.Single(Host.Find("NationsHighscorePageUi/HighscoreListUi/Content").GetComponentsInChildren<UnityEngine.UI.Text>(), t => t.text == "You");
        }

        [Fact]
        public void PersonalPageShowsLoadingNoEntriesThenTheRunsInOrder()
        {
            Open(facebook: false);
            Host.Click("PersonalHighscoreButton");
            Assert.Contains("MessageText \"Loading highscores ...\"", Screen);
            Until(() => Screen.Contains("MessageText \"No entries yet.\""));
            // The rows change only after the empty list has been shown, so they can appear only
            // through the new request made when the page is opened again.
            _rows = Row(300, 7) + "," + Row(100, 8);
            Host.Click("HighscoreSelectionUi/BackButton");
            Assert.Contains("SelectionPageUi/PersonalHighscoreButton", Screen);
            Host.Click("PersonalHighscoreButton");
            Until(() => Screen.Contains("ScoreText \"100\""));
            // Score 300 is listed before 100, and the fixed duration of 75 seconds shows as 01:15.
            Assert.True(Screen.IndexOf("ScoreText \"300\"") < Screen.IndexOf("ScoreText \"100\""));
            Assert.Contains("DurationText \"01:15\"", Screen);
        }

        [Fact]
        public void FriendsPageRoutesToTheLoginWhenLoggedOutAndListsFriendsWhenLoggedIn()
        {
            Open(facebook: false);
            Host.Click("FriendsHighscoreButton");
            // While logged out, the friends button routes to the Social login instead of a list.
            Assert.Equal(RouteTypes.Social, Active);
            _rows = Row(300, 7);
            Open(facebook: true);
            Host.Click("FriendsHighscoreButton");
            Until(() => Screen.Contains("ProfileNameText \"Ben\""));
        }

        [Fact]
        public void OfflineShowsTheBoxAndGoesBack()
        {
            // Nothing answers at this URL, so Open waits for the offline overlay instead of the
            // welcome route and clicks nothing further.
            Open(facebook: false, url: "http://127.0.0.1:1");
            Host.Click("OfflineOverlayUi/OkButton");
            var exceptions = 0;
            // Counts exception log lines while the offline highscore route runs; the test expects
            // none.
            Action<UnityEngine.LogType, string> count = (type, _) => exceptions += type == UnityEngine.LogType.Exception ? 1 : 0;
            Host.LogWritten += count;
            Host.Click("HighscoreButton");
            Assert.Equal(RouteTypes.Highscore, Active);
            Host.Click("OfflineOverlayUi/OkButton");
            Host.LogWritten -= count;
            Assert.Equal(RouteTypes.Lobby, Active);
            Assert.Equal(0, exceptions);
            // The selection UI is removed from the screen only once later frames have run.
            Until(() => !Screen.Contains("HighscoreSelectionUi"));
        }

        [Fact]
        public void ReplayOpensTheAmbassadorsWithTheListedSeed()
        {
            _rows = Row(300, 4711);
            Open(facebook: false);
            Host.Click("PersonalHighscoreButton");
            Until(() => Screen.Contains("ReplaySeedButton"));
            var replays = 0;
            // Counts "Replay Seed" log lines, so the single click must log exactly one.
            Action<UnityEngine.LogType, string> count = (_, line) => replays += line.StartsWith("Replay Seed") ? 1 : 0;
            Host.LogWritten += count;
            Host.Click("ReplaySeedButton");
            Host.LogWritten -= count;
            Assert.Equal(1, replays);
            Assert.Equal(RouteTypes.Ambassadors, Active);
            // The seed 4711 from the listed row must reach CoreGameProxy as a long.
            Assert.Equal(4711L, MainComponent.GetInstance().Context.GetProxy<CoreGameProxy>().Seed);
        }

        /// <summary>
        /// One score entry written with single quotes, which Answer turns into double quotes. Only
        /// score and seed vary; duration 75 and distance 1234 are fixed.
        /// </summary>
        private static string Row(int score, int seed) => "{'score':" + score + ",'seed':" + seed + ",'moduleRange':3,'ambassador':1,'stats':{'duration':75,'distance':1234}," +
            "'profile':{'facebookId':'2','name':'Ben','nation':'nl','profileImageUrl':'http://127.0.0.1:1/pic'}}";

        private (int, string) Answer(HttpListenerRequest request, string body)
        {
            // Maps each path to a canned answer. Register returns _prefix + "/game" as the game
            // URL, which is why the connect and highscore paths start with /game while ping,
            // register, token and welcome do not.
            string path = request.Url.AbsolutePath, hs = "/game/v1/gametwo/highscore/";
            string text = path == "/v1/auth/ping" ? "{}" :
                path == "/v1/auth/register" ? "{'accountUser':'u1','accountPassword':'p1','game':{'uuid':'5d1c7a52-3b8e-4c43-9a51-6f0e2f0b7a11','url':'" + _prefix + "/game','minClientVersion':'1.0.0'}}" :
                path == "/oauth/token" ? "{'access_token':'t1','token_type':'bearer','expires_in':3600,'refresh_token':'r1'}" :
                path == "/v1/gametwo/welcome" ? "{'euroMatches':{'matches':[{'date':'2016-07-10T21:00:00','teamHome':'pt','teamAway':'fr','scoreHome':1,'scoreAway':0}]},'nationHighscore':{'scores':[]}}" :
                path == "/game/v1/gametwo/connect/facebook/u1" ? "{'nation':'de','accessToken':'a','expiration':'2099-01-01T00:00:00Z','permissions':[],'friends':[]}" :
                path == hs + "nation" ? "{'nation':'de','contribution':1234,'scores':[{'nation':'nl','score':5000},{'nation':'de','score':1234}]}" :
                path == hs + "personal" || path == hs + "social" ? "{'scores':[" + _rows + "]}" : null;
            // Unmatched paths get 404 with "{}". Single quotes become double quotes so the texts
            // above parse as JSON.
            return text == null ? (404, "{}") : (200, text.Replace('\'', '"'));
        }

        private void Open(bool facebook, string url = null)
        {
            // Logging out before the variable is set lets each call choose its login state anew.
            FB.LogOut();
            Environment.SetEnvironmentVariable("FB_STANDIN_LOGGED_IN", facebook ? "1" : null);
            // Each load gets a new temporary prefs file, which Load fills with its default
            // later-start prefs.
            Load(System.IO.Path.GetTempFileName());
            // A given url replaces the listener, which is how the offline case points the scene at
            // a dead address.
            MainComponent.GetInstance().ProjectInformation.URL = url ?? _prefix;
            // With the listener it waits for the Welcome route; with a given url it waits for the
            // offline overlay and clicks nothing more.
            Until(() => url == null ? Active == RouteTypes.Welcome : Screen.Contains("OfflineOverlayUi/OkButton"));
            if (url == null) Host.Click("WelcomeUi/CloseButton");
            if (url == null) Host.Click("HighscoreButton");
        }

        /// <summary>
        /// Builds a new screen description on every read, so checks always see the current frame.
        /// </summary>
        private static string Screen => Host.DescribeScreen();

        /// <summary>
        /// Runs frames until done holds; on timeout, the failure message is the current screen
        /// description.
        /// </summary>
        private static void Until(Func<bool> done) => RunUntil(done, () => Screen);
    }
}
