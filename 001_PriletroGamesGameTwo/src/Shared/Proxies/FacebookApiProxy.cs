/*
 * Wraps the Facebook Unity SDK for the game: it starts the SDK, logs the player in and out, reads
 * the profile and picture, and posts feed shares and app invites. Init restores an existing
 * session by building the picture URL, asking the Graph API for the profile and loading the image,
 * without waiting for those callbacks before calling back. Login sends the new token to the
 * BackendProxy, and answers the caller and raises LoggedIn only after the backend succeeds. Logout
 * ends the SDK session, asks the backend to drop the connection and raises LoggedOut. All of these
 * share FacebookProfile, which exists only after Initialize has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Services;
using Facebook.MiniJSON;
using Facebook.Unity;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Unity.Extensions;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Proxies {

    [FactoryEntry(MainContextIdentifier.Main)]
    public class FacebookApiProxy : BaseProxy {
        /// <summary>
        /// Null until Initialize; its fields are then filled by Init, LoginCallback,
        /// GetProfileCallback and LoadProfileImage.
        /// </summary>
        public FacebookProfileDataModel FacebookProfile;
        /// <summary>
        /// Raised only from LoginCallback after the backend accepted the connect data, not when
        /// Init finds an existing session.
        /// </summary>
        public event Action LoggedIn;
        public event Action LoggedOut;
        /// <summary>
        /// Raised only when the loaded sprite is not null.
        /// </summary>
        public event Action ProfileImageLoaded;

        private readonly string _appId = "YOUR_FACEBOOK_APP_ID";
        private Uri _appUri = new Uri("http://game-site.example/");
        /// <summary>
        /// Read permissions requested by Login through LogInWithReadPermissions.
        /// </summary>
        private readonly string[] _permissions = new[] {
            "public_profile",
            "user_friends",
        };

        /// <summary>
        /// Joined by commas into the Graph query "me?fields=id,locale,name"; each name must match a
        /// key read in GetProfileCallback.
        /// </summary>
        private readonly string[] _apiQueryFields = new[] {
            "id",
            "locale",
            "name"
        };

        public FacebookApiProxy(MainContext context) : base(context) {
        }

        public FacebookApiProxy(MainContext context, string name) : base(context, name) {
        }

        /// <summary>
        /// If ValidateIsInitialized returns true, the existing profile model is kept; otherwise
        /// base initialization runs first and then a new FacebookProfileDataModel is created for
        /// the context.
        /// </summary>
        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings) {
            if (ValidateIsInitialized(initSettings)) {
                return this;
            }


            base.Initialize(initSettings);
            FacebookProfile = new FacebookProfileDataModel(Context);
            return this;
        }


        public void Init(InitDelegate initCallback, HideUnityDelegate hideCallback = null) {
            // initCallback runs in every case, after GetProfile and LoadProfileImage have been
            // started but not answered.
            FB.Init(() => {
                FB.ActivateApp();
                FacebookProfile.IsFacebookInitialized = FB.IsInitialized;
                FacebookProfile.IsLoggedIn = FB.IsLoggedIn;
                if (FacebookProfile.IsLoggedIn) {
                    // Same picture URL form as in LoginCallback: user id in the path, token as a
                    // query parameter.
                    string imageLink = "https://graph.facebook.com/" + AccessToken.CurrentAccessToken.UserId + "/picture";
                    imageLink += "?access_token=" + AccessToken.CurrentAccessToken.TokenString;
                    FacebookProfile.ImageUrl = imageLink;
                    GetProfile();
                    LoadProfileImage();
                }

                initCallback();
            }, hideCallback);
        }

        public bool IsLoggedIn() {
            return FB.IsLoggedIn;
        }

        /// <summary>
        /// Does nothing without a Facebook session; the score is formatted with German thousands
        /// separators, so 1234567 becomes "1.234.567", which is both the title and the
        /// {playerScore} value in the description.
        /// </summary>
        public void FeedShare(int score) {
            if (!IsLoggedIn()) {
                return;
            }

            var appLink = GetAppLink();
            var imageLink = new Uri(GetFbShareImageLink());

            var playerScoreString = score.ToString("N0", CultureInfo.CreateSpecificCulture("de-DE"));

            var description = this.Translate("facebook.form.share", new Dictionary<string, string> {{"{playerScore}", playerScoreString}});
            var title = playerScoreString;
            var caption = this.Translate("app.title");

            var debugString =
                "Share Infos:" + "\n" +
                "description: " + description + "\n" +
                "title: " + title + "\n" +
                "caption: " + caption + "\n" +
                "pictureUrl: " + imageLink.AbsoluteUri;
            Debug.Log(debugString);

            // FacebookProfile.Id is set only by GetProfileCallback; the result is only logged by
            // FeedShareCallback.
            FB.FeedShare(FacebookProfile.Id,
                appLink,
                title,
                caption,
                description,
                imageLink,
                string.Empty,
                FeedShareCallback);
        }

        private Uri GetAppLink() {
            return _appUri;
        }

        public bool IsAndroid() {
            return DevicePlatform.GetInstance().Platform == DevicePlatform.Google;
        }

        public bool IsIos() {
            return DevicePlatform.GetInstance().Platform == DevicePlatform.Apple;
        }


        /// <summary>
        /// Reduces the device language to an image variant: unknown codes such as "fr" become "en",
        /// and "at" becomes "de", so only de, en, nl or da are returned.
        /// </summary>
        private string GetValidLanguageCode() {
            string[] validLanguageCodes = new[] {"de", "en", "nl", "da", "at"};

            var language = DevicePlatform.GetInstance().DeviceLanguage;

            // use language "en" for unknown languages
            if (!validLanguageCodes.Contains(language)) {
                language = "en";
            }

            // use language "de" for language "at"
            if (language == "at") {
                language = "de";
            }

            return language;
        }

        /// <summary>
        /// A device language of "nl" gives .../share_nl.png.
        /// </summary>
        private string GetFbShareImageLink() {
            var validLanguage = GetValidLanguageCode();

            return $"http://game-site.example/media/fb/share_{validLanguage}.png";
        }



        private void FeedShareCallback(IShareResult result) {
            Debug.Log(result);
        }

        /// <summary>
        /// The result is logged first and then passed unchanged to resultCallback; the preview
        /// image uses the same language mapping as feed shares.
        /// </summary>
        public void AppInvite(Action<IAppInviteResult> resultCallback) {
            var appLink = new Uri("https://fb.me/YOUR_APP_LINK_ID");
            var previewImageLink = new Uri($"http://game-site.example/media/fb/invite_{GetValidLanguageCode()}.png");
            FB.Mobile.AppInvite(appLink, previewImageLink, result => {
                AppInviteCallback(result);
                resultCallback(result);
            });
        }

        private void AppInviteCallback(IAppInviteResult result) {
            Debug.Log(result);
        }
        public void Login(string selectedNation, Action<ILoginResult> resultCallback) {
            FB.LogInWithReadPermissions(_permissions,
                (ILoginResult result) => {
                    // The SDK result is passed through Synchronize before LoginCallback handles
                    // it.
                    Synchronize(() => {
                        LoginCallback(selectedNation, resultCallback, result);
                    });
                });
        }

        /// <summary>
        /// Without an access token (for example a cancelled login), the caller is answered at once
        /// and nothing else changes. With a token, the profile is marked logged in, the picture URL
        /// is set and the connect data goes to the backend. resultCallback runs only in the
        /// backend's success handler, so on a backend failure this method never answers the caller.
        /// GetProfile and LoadProfileImage are not called here.
        /// </summary>
        private void LoginCallback(string selectedNation, Action<ILoginResult> resultCallback, ILoginResult result) {
            Debug.LogWarning("1. FacebookApiProxy.LoginCallback() " + result);
            if (result.AccessToken != null) {
                string imageLink = "https://graph.facebook.com/" + AccessToken.CurrentAccessToken.UserId + "/picture";
                imageLink += "?access_token=" + AccessToken.CurrentAccessToken.TokenString;

                FacebookProfile.IsLoggedIn = FB.IsLoggedIn;
                FacebookProfile.ImageUrl = imageLink;


                Context.GetProxy<BackendProxy>()
                    .UpdateFacebookConnect(GetFacebookConnectDataModel(selectedNation),
                        new RequestStateInterceptor {
                            SucceededHandler = (state, args) => {
                                Synchronize(() => {
                                    resultCallback(result);
                                });

                            }
                        })
                    .Succeeded((state, args) => {
                        OnLoggedIn();
                    });
            }
            else {
                resultCallback(result);
            }
        }

        /// <summary>
        /// Copies the current token's string, refresh time, expiry and permissions, together with
        /// the chosen nation, into the model sent to the backend.
        /// </summary>
        private FacebookConnectDataModel GetFacebookConnectDataModel(string selectedNation) {
            var model = new FacebookConnectDataModel(Context);

            model.Nation = selectedNation;
            model.AccessToken = AccessToken.CurrentAccessToken.TokenString;
            model.LastRefresh = AccessToken.CurrentAccessToken.LastRefresh;
            model.Expiration = AccessToken.CurrentAccessToken.ExpirationTime;
            model.Permissions = AccessToken.CurrentAccessToken.Permissions.ToArray();

            return model;
        }


        /// <summary>
        /// Only IsLoggedIn is reset; Id, Name, ImageUrl and ImageSprite in the profile keep their
        /// values.
        /// </summary>
        public void Logout() {
            FB.LogOut();
            FacebookProfile.IsLoggedIn = false;
            Context.GetProxy<BackendProxy>().DeleteFacebookConnect();
            OnLoggedOut();
        }

        private void OnLoggedOut() {
            if (LoggedOut != null) {
                LoggedOut();
            }
        }

        private void OnLoggedIn() {
            if (LoggedIn != null) {
                LoggedIn();
            }
        }

        public void GetProfile() {
            // Graph GET for the current user; the answer is handled by GetProfileCallback.
            FB.API(string.Format("me?fields={0}", string.Join(",", _apiQueryFields)), HttpMethod.GET, GetProfileCallback);
        }

        private void GetProfileCallback(IGraphResult result) {
            // a failed request (no network, an expired token) keeps the profile as it was
            if (!string.IsNullOrEmpty(result.Error)) {
                return;
            }

            // Fills the three fields requested in GetProfile from the parsed JSON object.
            var dictionary = (Json.Deserialize(result.RawResult) as IDictionary);
            FacebookProfile.Id = (string) dictionary["id"];
            FacebookProfile.Locale = (string) dictionary["locale"];
            FacebookProfile.Name = (string) dictionary["name"];
        }

        /// <summary>
        /// Does nothing without a picture URL; the sprite is stored even when it is null.
        /// </summary>
        public void LoadProfileImage() {
            if (string.IsNullOrEmpty(FacebookProfile.ImageUrl)) {
                return;
            }

            MainCanvas.LoadImage(FacebookProfile.ImageUrl, sprite => {
                FacebookProfile.ImageSprite = sprite;
                if (sprite != null) {
                    if (ProfileImageLoaded != null) {
                        ProfileImageLoaded();
                    }
                }
            });
        }
    }
}
