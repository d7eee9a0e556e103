/*
 * Starts the Main scene as a later start against a loopback server that answers ping, register,
 * token and welcome and sends an X-Server-Version header of 9.9. From there, each test drives the
 * lobby screens with clicks, the Escape key and frames. The constructor loads the scene, points it
 * at the server and runs until the Welcome route, so every test begins on the welcome overlay.
 * _log collects all log lines for the URL checks and for timeout messages. _failing lets a theory
 * case override one path before reloading. Dispose closes the server, unhooks the log handler,
 * restores log echo and resets the Router.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Priletro.Games.GameTwo.Modules.CoreGame.Sound;
using Priletro.Games.GameTwo.Modules.Lobby.Data;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using Tordedex.Library.Utils;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

using static GameTwo.Tests.MainScene;
namespace GameTwo.Tests.Lobby
{
    /// <summary>The real Main scene started against a small backend (server version 9.9) up to the welcome overlay on the lobby.</summary>
    [Collection("Engine")]
    public class LobbyScreensTests : IDisposable
    {
        /// <summary>
        /// Two matches and two nations, so the screen must show exactly two match rows and a dash
        /// for the third nation slot.
        /// </summary>
        private const string Welcome = @"{'euroMatches':{'matches':[{'date':'2016-07-10T21:00:00','teamHome':'pt','teamAway':'fr','scoreHome':1,'scoreAway':0},
 {'date':'2016-07-07T21:00:00','teamHome':'de','teamAway':'fr','scoreHome':0,'scoreAway':2}]},
 'nationHighscore':{'scores':[{'nation':'nl','score':4321},{'nation':'dk','score':1000}]}}";

        /// <summary>
        /// _url is kept so a theory case can reload the scene and point it at the same server.
        /// </summary>
        private readonly HttpListener _server = new HttpListener();
        private readonly List<string> _log = new List<string>();
        private readonly string _url;
        /// <summary>
        /// Left at its default, whose null path matches nothing, so the normal answers apply.
        /// </summary>
        private (string path, int status, string text) _failing; // a path the server answers with this status and text

        public LobbyScreensTests()
        {
            Host.EchoLog = false;
            Host.LogWritten += OnLog;
            Load(Path.GetTempFileName()); // a later start: the lobby, not the tutorial
            MainComponent.GetInstance().ProjectInformation.URL = _url = Serve();
            // Uses the local RunUntil, which reports the last log lines on timeout.
            RunUntil(() => Active == RouteTypes.Welcome);
        }

        public void Dispose()
        {
            _server.Close();
            Host.LogWritten -= OnLog;
            Host.EchoLog = true;
            ResetRouter();
        }

        [Fact]
        public void WelcomeShowsTheResultsAndNationsTheServerSentAndLoginClosesItForTheFacebookLogin()
        {
            Run(4f); // the nations fade in after their animations
            var screen = Host.DescribeScreen();
            Assert.Contains("Match0/ResultText \"1 : 0\"", screen);
            Assert.Contains("Match1/ResultText \"0 : 2\"", screen);
            Assert.DoesNotContain("Match2/", screen);
            // Points are grouped with a dot, so 4321 shows as "4.321", and the empty third slot
            // shows "-".
            Assert.Contains("Nation0/PointsText \"4.321\"", screen);
            Assert.Contains("Nation1/PointsText \"1.000\"", screen);
            Assert.Contains("Nation2/PointsText \"-\"", screen);

            Host.Click("WelcomeUi/LoginButton");
            Run(0.5f);
            Assert.Equal(RouteTypes.FacebookLogin, Active);
            Assert.Null(Host.Find("WelcomeUi"));
        }

        [Fact]
        public void LobbyButtonsRouteToTheirScreensAudioCyclesAndQuitQuits()
        {
            Host.Click("WelcomeUi/ContinueButton");
            Run(0.5f);
            Assert.Equal(RouteTypes.Lobby, Active);
            // Each lobby button paired with the route it must open.
            var routes = new Dictionary<string, RouteTypes> { ["PlayButton"] = RouteTypes.Ambassadors, ["HighscoreButton"] = RouteTypes.Highscore,
                ["SocialButton"] = RouteTypes.Social, ["HelpButton"] = RouteTypes.Help, ["FacebookButton"] = RouteTypes.FacebookLogin };
            foreach (var button in routes)
            {
                Host.Click("ButtonContainer/" + button.Key);
                Assert.Equal(button.Value, Active);
                // The way back goes through the Router directly: the Facebook login is left with
                // Close, every other screen with Back, and each must land on the lobby again.
                Router.GetInstance().Execute(new Route(null, button.Value == RouteTypes.FacebookLogin ? RouteTypes.Close : RouteTypes.Back, null));
                Assert.Equal(RouteTypes.Lobby, Active);
            }

            var settings = MainComponent.GetInstance().Context.GetProxy<LobbyProxy>().SettingsModel;
            // Each click moves the audio setting one step: sounds only (music 0, listener 1), then
            // none (0, 0), then music and sounds (1, 1). The second name is the single button
            // expected to be shown afterwards.
            foreach (var (click, shown, audio, music, listener) in new[] { ("AudioOnButton", "MusicOffButton", AudioSettingsType.Sounds, 0f, 1f),
                ("MusicOffButton", "AudioOffButton", AudioSettingsType.None, 0f, 0f), ("AudioOffButton", "AudioOnButton", AudioSettingsType.MusicAndSounds, 1f, 1f) })
            {
                Host.Click("LobbyUi/" + click);
                Assert.Equal(audio, settings.AudioType);
                Assert.Equal((music, listener), (AudioManager.Instance.GameMusic.volume, AudioListener.volume));
                var screen = Host.DescribeScreen();
                // Exactly one of the three audio buttons may be on screen at a time.
                Assert.Equal(1, new[] { "AudioOnButton", "MusicOffButton", "AudioOffButton" }.Count(screen.Contains));
                Assert.Contains("LobbyUi/" + shown, screen);
            }

            Host.Click("LobbyUi/QuitButton");
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void HelpShowsInfoFaqSupportMailPrivacyPolicyAndLicences()
        {
            Host.Click("ContinueButton");
            Host.Click("HelpButton");
            Run(0.5f);
            Assert.Contains("Title \"Steer the ball\"", Host.DescribeScreen());
            Host.Click("FaqToggle");
            Assert.Contains("Title \"Do I need Facebook?\"", Host.DescribeScreen());
            Host.Click("SupportToggle");
            Host.Click("PrivacyPoliciesButton");
            Host.Click("SupportMailButton");
            // The policy link uses the current culture's name. The support mail must carry the
            // client version 1.0.0 and the server version 9.9 from the header, URL-encoded with
            // spaces as %20 and no "+".
            Assert.Contains("Application.OpenURL: http://game.example/policy_" + Localization.GetInstance().CurrentCulture.Name + ".html", _log);
            Assert.Contains(_log, line => line.StartsWith("Application.OpenURL: mailto:support@game.example?subject=")
                && line.Contains("%3A%201.0.0%0A") && line.Contains("%3A%209.9%0A") && !line.Contains("+"));
            Host.Click("LicenseToggle");
            var screen = Host.DescribeScreen();
            Assert.Contains("HelpUi/LicenseUi/LicenseText", screen);
            // With the license tab open, the privacy button is no longer on screen.
            Assert.DoesNotContain("PrivacyPoliciesButton", screen);
        }

        [Fact]
        public void BackKeyGoesBackFromHelpClosesTheFacebookLoginAndQuitsOnTheLobby()
        {
            Host.Click("ContinueButton");
            Run(0.5f);
            Host.Click("HelpButton");
            Run(0.5f);
            Back();
            Assert.Equal(RouteTypes.Lobby, Active);
            Assert.Null(Host.Click("FacebookButton"));
            Run(0.5f);
            // Escape on the Facebook login closes it back to the lobby and must not request quit.
            Back();
            Assert.Equal(RouteTypes.Lobby, Active);
            Assert.False(Host.QuitRequested);
            // Escape on the lobby itself is what requests quit.
            Back();
            Assert.True(Host.QuitRequested);
        }

        [Theory]
        [InlineData("/v1/auth/register", 500, "{}", true)] // no account: offline, as with no server
        [InlineData("/oauth/token", 500, "{}", false)]
        [InlineData("/v1/gametwo/connect/facebook/", 500, "{}", false)]
        [InlineData("/v1/auth/register", 200, "{'accountUser':'u1','accountPassword':'p1','game':{'uuid':'5d1c7a52-3b8e-4c43-9a51-6f0e2f0b7a11'}}", false)] // no url or minimum version
        public void AStartWhoseLogonStepFailsOrHasNoGameUrlStillReachesTheLobby(string path, int status, string text, bool offline)
        {
            // Set before reloading so the new start meets the override. The server matches by
            // substring, so the connect entry also catches a path with an id after it.
            _failing = (path, status, text);
            Load(Path.GetTempFileName());
            MainComponent.GetInstance().ProjectInformation.URL = _url;
            // Depending on the case, a start may stop on Welcome or go straight to the lobby, so
            // both routes end the wait.
            RunUntil(() => Active == RouteTypes.Welcome || Active == RouteTypes.Lobby);
            if (Active == RouteTypes.Welcome) Host.Click("WelcomeUi/ContinueButton");
            Run(0.5f);
            Assert.Equal(RouteTypes.Lobby, Active);
            // Only the row where register fails expects the backend to be offline.
            Assert.Equal(offline, MainComponent.GetInstance().Context.GetProxy<BackendProxy>().IsOffline);
        }

        /// <summary>
        /// Records every message for the URL checks and for the timeout message of RunUntil.
        /// </summary>
        private void OnLog(UnityEngine.LogType type, string message) { lock (_log) _log.Add(message); }

        private static void Back()
        {
            Host.Key("Escape");
            Run(0.5f);
        }

        /// <summary>
        /// On timeout, reports the last 25 log lines as the failure message.
        /// </summary>
        private void RunUntil(Func<bool> done) => MainScene.RunUntil(done, () => string.Join("\n", _log.TakeLast(25)));

        private string Serve()
        {
            // prefix is captured by the handler and assigned from Start's return, so register
            // answers with the server's own URL once requests arrive.
            string prefix = null;
            return prefix = Loopback.Start(_server, (request, _) =>
            {
                string path = request.Url.AbsolutePath, text =
                    path == "/v1/auth/ping" ? "{}" :
                    path == "/v1/auth/register" ? "{'accountUser':'u1','accountPassword':'p1','game':{'uuid':'5d1c7a52-3b8e-4c43-9a51-6f0e2f0b7a11','packageName':'p','name':'GameTwo','url':'" + prefix + "','minClientVersion':'1.0.0'}}" :
                    path == "/oauth/token" ? "{'access_token':'t1','token_type':'bearer','expires_in':3600,'refresh_token':'r1'}" :
                    path == "/v1/gametwo/welcome" ? Welcome : null;
                // A matching override wins over the normal answer, and its text gets the same
                // quote conversion.
                if (_failing.path != null && path.Contains(_failing.path)) return (_failing.status, _failing.text.Replace('\'', '"'));
                // Paths not listed get 404 with "{}".
                return (text == null ? 404 : 200, (text ?? "{}").Replace('\'', '"'));
            }, (request, response) => response.Headers["X-Server-Version"] = "9.9").TrimEnd('/');
        }
    }
}
