using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Facebook.Unity;
using Priletro.Games.GameTwo.Modules.Social.Proxies;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine.StandIn;
using Xunit;

using static GameTwo.Tests.MainScene;
namespace GameTwo.Tests.Social
{
    /// <summary>The Main scene against a small backend that keeps one Facebook link (J4, J14, J16, J17, J21).</summary>
    [Collection("Engine")]
    public class FacebookSocialTests : IDisposable
    {
        private readonly HttpListener _server = new HttpListener();
        private readonly List<string> _log = new List<string>(), _calls = new List<string>();
        /// <summary>The requests the server has had so far; the listener adds to them on its own thread.</summary>
        private string[] Calls { get { lock (_calls) return _calls.ToArray(); } }
        private string _prefix, _nation; // _nation: the stored link, null = none
        /// <summary>
        /// _noLinkStatus is the status Answer returns for the connect path while no link is stored;
        /// _expiresIn becomes expires_in in every /oauth/token answer.
        /// </summary>
        private int _noLinkStatus = 404, _expiresIn = 3600;

        public FacebookSocialTests()
        {
            // The trailing slash is trimmed so that _prefix + "/pic" and _prefix + "/game" contain
            // a single slash.
            _prefix = Loopback.Start(_server, Answer).TrimEnd('/');
            Host.EchoLog = false;
            Host.LogWritten += OnLog;
        }

        public void Dispose()
        {
            _server.Close();
            Host.LogWritten -= OnLog;
            Host.EchoLog = true;
            Environment.SetEnvironmentVariable("FB_STANDIN_LOGGED_IN", null);
            Environment.SetEnvironmentVariable("FB_STANDIN_CANCEL", null);
            FB.LogOut();
            ResetRouter();
        }

        [Theory]
        [InlineData("nl", true)]
        [InlineData(null, false)]
        public void StartupRestoresALinkedSessionAndShowsAnUnlinkedOneAsLoggedOut(string link, bool loggedIn)
        {
            _nation = link;
            // A value other than the default 404 checks that startup treats any non-200 status
            // from the connect call as no link.
            _noLinkStatus = 412;
            Start(facebookSession: true);
            // The entry ends with a space because Answer always appends " " plus the body, and a
            // GET has an empty body.
            Assert.Contains("GET /game/v1/gametwo/connect/facebook/u1 ", Calls);
            Assert.Equal(loggedIn, Proxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn);
        }

        [Fact]
        public void LoginWithAChosenNationLinksItOnTheServerACancelledOneShowsItsMessage()
        {
            Start(facebookSession: false);
            Host.Click("WelcomeUi/CloseButton");
            Environment.SetEnvironmentVariable("FB_STANDIN_CANCEL", "1");
            Login("dk");
            Assert.Contains("InfoText \"The Facebook login was cancelled.\"", Host.DescribeScreen());
            Host.Click("WaitingOverlayCancelButton");
            Assert.Equal(RouteTypes.Lobby, Active);
            Run(0.5f);

            Environment.SetEnvironmentVariable("FB_STANDIN_CANCEL", null);
            Login("nl");
            RunUntil(() => Host.DescribeScreen().Contains("ProfileName \"Stand-in User\""));
            // The PUT body is also what Answer splits to store the nation, so the later connect
            // answers report "nl".
            Assert.Contains(Calls, c => c.StartsWith("PUT /game/v1/gametwo/connect/facebook/u1 {\"nation\":\"nl\",\"accessToken\":\"standin-token-"));
            Assert.Equal("ProfilePlaceholder", Host.Find("LoginResultPage/ProfileImage").GetComponent<UnityEngine.UI.Image>().sprite.name); // no picture host
            Assert.True(Proxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn);
            Host.Click("PlayWithFacebookButton");
            Assert.Equal(RouteTypes.Lobby, Active);
        }

        [Fact]
        public void SocialListsTheServersFriendsWithTheirBonusInvitesAndLogsOutAfterConfirming()
        {
            _nation = "nl";
            Start(facebookSession: true);
            Host.Click("WelcomeUi/CloseButton");
            Host.Click("SocialButton");
            RunUntil(() => Host.DescribeScreen().Contains("Name \"Ben\""));
            // Answer always lists two friends, so the bonus is twice the per-friend chance as a
            // percentage; for example, a chance of 0.05 gives 10 and the text "+10%".
            var bonus = 2 * Proxy<SocialProxy>().ViewModel.ExtraLiveChancePerFriend * 100;
            var screen = Host.DescribeScreen();
            Assert.Contains("Name \"Anna\"", screen);
            Assert.Contains("FriendsCountText \"2\"", screen);
            Assert.Contains("ExtraLivePercentageText \"+" + bonus.ToString("0") + "%\"", screen);

            Host.Click("FacebookInviteButton");
            // The invite result is not shown on screen, only written to the log captured by OnLog.
            Assert.Contains("invited: True", _log);
            Host.Click("FacebookLogoutButton");
            Host.Click("MessageBoxUi/OkButton");
            RunUntil(() => Calls.Contains("DELETE /game/v1/gametwo/connect/facebook/u1 "));
            // Answer cleared _nation when it handled the DELETE.
            Assert.Null(_nation);
            Assert.Contains("LoginPageUi/FacebookLoginButton", Host.DescribeScreen());
        }

        [Fact]
        public void ShareSendsTheScoreWithTheLocalizedText()
        {
            _nation = "nl";
            Start(facebookSession: true);
            Proxy<FacebookApiProxy>().FeedShare(12345);
            // The score 12345 must appear as "12.345" in both the link name and the description.
            Assert.Contains(_log, l => l.Contains("\"posted\":true") && l.Contains("\"link_name\":\"12.345\"")
                && l.Contains("\"link_description\":\"I scored 12.345 points in GameTwo! Can you beat me?\""));
        }

        [Fact]
        public void AProfileRequestThatFailsKeepsTheProfile()
        {
            _nation = "nl";
            Start(facebookSession: true);
            var profile = Proxy<FacebookApiProxy>().FacebookProfile;
            Assert.Equal("Stand-in User", profile.Name);
            FB.LogOut(); // the session is gone: the graph request fails
            Proxy<FacebookApiProxy>().GetProfile();
            Assert.Equal(("Stand-in User", "100000000000001"), (profile.Name, profile.Id));
        }

        [Theory]
        [InlineData(3600, 60)]
        [InlineData(30, 2)] // a life within the 5-minute margin: the fresh token is not refreshed at the start
        public void ARequestWithAnExpiringTokenRefreshesItWithTheRefreshGrant(int expiresIn, int secondsLeft)
        {
            _expiresIn = expiresIn;
            Start(facebookSession: false);
            Assert.DoesNotContain(Calls, c => c.Contains("grant_type=refresh_token"));
            var token = Proxy<BackendProxy>().OAuthTokenDataModel;
            // Moving the expiration to a few seconds from now makes the token count as expiring
            // soon, so the next backend request starts a refresh.
            token.Expiration = DateTime.UtcNow.AddSeconds(secondsLeft);
            Proxy<BackendProxy>().LoadFacebookConnect();
            // made before the refresh answers: carries the current token and asks for no second refresh
            Assert.Equal("Bearer t1", Proxy<BackendProxy>().LoadFacebookConnect().Request.Headers["Authorization"]);
            RunUntil(() => token.AccessToken == "t2");
            // Single proves that the second request, made while the refresh was pending, did not
            // start another refresh.
            Assert.Single(Calls, c => c == "POST /oauth/token grant_type=refresh_token&refresh_token=r1");
            Assert.False(token.WillExpireSoon);
        }

        private (int, string) Answer(HttpListenerRequest request, string body)
        {
            string path = request.Url.AbsolutePath, connect = "/game/v1/gametwo/connect/facebook/u1";
            lock (_calls) _calls.Add(request.HttpMethod + " " + path + " " + body);
            // For a body like {"nation":"nl",...}, splitting on the double quote gives "{",
            // "nation", ":", "nl", so index 3 is the nation.
            if (path == connect && request.HttpMethod == "PUT") _nation = body.Split('"')[3];
            if (path == connect && request.HttpMethod == "DELETE") _nation = null;
            // The JSON is written with single quotes and turned into double quotes at the end;
            // both friends' image URLs point to /pic, which Answer answers with 404.
            if (path == connect) return _nation == null ? (_noLinkStatus, "{}") : (200, ("{'nation':'" + _nation + "','accessToken':'a','expiration':'2099-01-01T00:00:00Z','permissions':[],'friends':[" +
                "{'facebookId':'1','name':'Anna','nation':'de','profileImageUrl':'" + _prefix + "/pic'},{'facebookId':'2','name':'Ben','nation':'fr','profileImageUrl':'" + _prefix + "/pic'}]}").Replace('\'', '"'));
            // Any path not listed here, /pic included, gets 404 with an empty object.
            string text = path == "/v1/auth/ping" ? "{}" :
                path == "/v1/auth/register" ? "{'accountUser':'u1','accountPassword':'p1','game':{'uuid':'5d1c7a52-3b8e-4c43-9a51-6f0e2f0b7a11','url':'" + _prefix + "/game','minClientVersion':'1.0.0'}}" :
                path == "/oauth/token" ? "{'access_token':'" + (body.Contains("refresh_token") ? "t2" : "t1") + "','token_type':'bearer','expires_in':" + _expiresIn + ",'refresh_token':'r1'}" :
                path == "/v1/gametwo/welcome" ? "{'euroMatches':{'matches':[{'date':'2016-07-10T21:00:00','teamHome':'pt','teamAway':'fr','scoreHome':1,'scoreAway':0}]},'nationHighscore':{'scores':[]}}" : null;
            return text == null ? (404, "{}") : (200, text.Replace('\'', '"'));
        }

        private void Start(bool facebookSession)
        {
            FB.LogOut();
            Environment.SetEnvironmentVariable("FB_STANDIN_LOGGED_IN", facebookSession ? "1" : null);
            Load(Path.GetTempFileName());
            // The project URL points at the local server, so the backend calls that follow go to
            // Answer.
            MainComponent.GetInstance().ProjectInformation.URL = _prefix;
            RunUntil(() => Active == RouteTypes.Welcome);
        }

        private void Login(string nation)
        {
            Run(0.5f);
            Host.Click("FacebookButton");
            Host.Click("NationSelectionButton");
            // The nation code is the last part of the button's path, such as "NationButtons/nl".
            Host.Click("NationButtons/" + nation);
            Host.Click("LoginPage/LoginButton");
            Run(0.5f);
        }

        /// <summary>
        /// Every proxy comes from the context of the current MainComponent instance, so it reflects
        /// whatever scene Start loaded last.
        /// </summary>
        private static T Proxy<T>() where T : Tordedex.Oase.Proxies.IProxy<MainContext, MainContextIdentifier, Priletro.Games.GameTwo.Shared.Base.BaseComponent>
            => MainComponent.GetInstance().Context.GetProxy<T>();

        private void OnLog(UnityEngine.LogType type, string message) { lock (_log) _log.Add(message); }

        /// <summary>
        /// When the wait ends without success, the last 25 log lines are passed on to describe the
        /// failure.
        /// </summary>
        private void RunUntil(Func<bool> done) => MainScene.RunUntil(done, () => string.Join("\n", _log.TakeLast(25)));
    }
}
