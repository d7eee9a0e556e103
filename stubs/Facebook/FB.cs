// Stand-in for the Facebook SDK for Unity: the FB entry points the game calls, answered locally.
// Settings (environment variables, read at each call):
//   FB_STANDIN_USER_ID    the stand-in user's id            (default "100000000000001")
//   FB_STANDIN_USER_NAME  the stand-in user's name          (default "Stand-in User")
//   FB_STANDIN_USER_LOCALE  the stand-in user's locale      (default "en_US")
//   FB_STANDIN_CANCEL=1   login is cancelled by the user    (no token)
//   FB_STANDIN_LOGGED_IN=1  FB.Init finds a saved session   (as if logged in at an earlier start)
// All callbacks run synchronously, before the call returns, on the caller's thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity {

    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// Only GET is defined in this stub; the SDK's HttpMethod also has POST and DELETE.
    /// </summary>
    public enum HttpMethod { GET }

    public static class FB {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        internal static string UserId => Setting("FB_STANDIN_USER_ID", "100000000000001");
        internal static string UserName => Setting("FB_STANDIN_USER_NAME", "Stand-in User");
        internal static string UserLocale => Setting("FB_STANDIN_USER_LOCALE", "en_US");

        /// <summary>
        /// No app id is read and no platform SDK is loaded, unlike the SDK, and onHideUnity is
        /// ignored.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null) {
            IsInitialized = true;
            if (Setting("FB_STANDIN_LOGGED_IN", "") == "1" && AccessToken.CurrentAccessToken == null) {
                AccessToken.CurrentAccessToken = NewToken(new[] { "public_profile", "user_friends" });
            }
            Log("Init (logged in: " + IsLoggedIn + ")");
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// The body is empty here, whereas the SDK logs an app activation event to Facebook App
        /// Events.
        /// </summary>
        public static void ActivateApp() { }

        /// <summary>
        /// No login dialog is shown and every asked permission is granted, while the SDK lets the
        /// user decline some.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
            var asked = (permissions ?? Enumerable.Empty<string>()).ToArray();
            Result result;
            if (Setting("FB_STANDIN_CANCEL", "") == "1") {
                result = new Result(new Dictionary<string, object> { { "cancelled", true } }) { Cancelled = true };
            } else {
                var token = AccessToken.CurrentAccessToken = NewToken(asked);
                result = new Result(new Dictionary<string, object> {
                    { "user_id", token.UserId }, { "access_token", token.TokenString },
                    { "expiration_time", token.ExpirationTime }, { "permissions", asked },
                }) { AccessToken = token };
            }
            Log("LogInWithReadPermissions [" + string.Join(",", asked) + "] -> " + result);
            callback?.Invoke(result);
        }

        public static void LogOut() {
            AccessToken.CurrentAccessToken = null;
            Log("LogOut");
        }

        // Answers "me" and "me?fields=..." with fields among id, name and locale, for the logged-in user.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback) {
            Result result;
            string path = query ?? "", fields = "id,name";
            int q = path.IndexOf('?');
            if (q >= 0) {
                fields = path.Substring(q + 1).StartsWith("fields=") ? path.Substring(q + 8) : null;
                path = path.Substring(0, q);
            }
            var names = fields?.Split(',').Select(f => f.Trim()).ToArray();
            if (!IsLoggedIn) {
                result = Result.Failed("not logged in");
            } else if (path.Trim('/') != "me" || names == null || names.Any(f => f != "id" && f != "name" && f != "locale")) {
                result = Result.Failed("the stand-in answers only me?fields=id,name,locale, not '" + query + "'");
            } else {
                var answer = new Dictionary<string, object>();
                foreach (var f in names) { answer[f] = f == "id" ? (object)AccessToken.CurrentAccessToken.UserId : f == "locale" ? UserLocale : UserName; }
                result = new Result(answer);
            }
            Log("API " + method + " " + query + " -> " + result);
            callback?.Invoke(result);
        }

        /// <summary>
        /// No feed dialog opens; the stub reports a post at once where the SDK shows the share
        /// dialog.
        /// </summary>
        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
                                     Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback) {
            var result = !IsLoggedIn ? Result.Failed("not logged in") : new Result(new Dictionary<string, object> {
                { "posted", true }, { "to_id", toId }, { "link", link?.AbsoluteUri }, { "link_name", linkName },
                { "link_caption", linkCaption }, { "link_description", linkDescription },
                { "picture", picture?.AbsoluteUri }, { "media_source", mediaSource },
            });
            Log("FeedShare -> " + result);
            callback?.Invoke(result);
        }

        public static class Mobile {
            /// <summary>
            /// Reports an invite without showing the SDK's invite dialog, even when no one is
            /// logged in.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null) {
                var result = new Result(new Dictionary<string, object> {
                    { "invited", true }, { "app_link_url", appLinkUrl?.AbsoluteUri }, { "preview_image_url", previewImageUrl?.AbsoluteUri },
                });
                Log("Mobile.AppInvite -> " + result);
                callback?.Invoke(result);
            }
        }

        private static AccessToken NewToken(string[] permissions) {
            var now = DateTime.UtcNow;
            return new AccessToken("standin-token-" + UserId, UserId, now.AddDays(60), permissions, now);
        }

        private static string Setting(string name, string fallback) {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static void Log(string message) => Console.WriteLine("[Facebook stand-in] " + message);
    }
}
