/*
 * Wraps the game's backend web calls. Each public method builds a request on BackendService and
 * attaches a success callback that parses the response into a transfer object and updates one of
 * the data models exposed as properties; it then sends the request and returns its RequestState.
 * Initialize must run first, since it creates the service, user agent and models. Login reads the
 * account that Register stored, and most game calls use GamesDataModel.Url, filled by Register or
 * LoadGame. Highscore creation takes two requests, with a dictionary keyed by RequestState
 * carrying the caller's model from one callback to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Services;

using UnityEngine;

using Tordedex.Library.Web;
using Tordedex.Oase.Core;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Shared.Proxies
{

    [FactoryEntry(MainContextIdentifier.Main)]
    public class BackendProxy : AbstractServiceProxy
    {
        /// <summary>
        /// Three-state cache of the PlayerPrefs flag: 0 means not yet read, 1 means true and -1
        /// means false, so the getter reads storage only while the value is 0.
        /// </summary>
        private int _isFirstLogin;

        private bool _isOffline;

        /// <summary>
        /// Links each in-flight highscore request to the local model it belongs to; entries are
        /// added when a request is built and removed in that request's success callback.
        /// </summary>
        private Dictionary<RequestState, HighscoreDataModel> _highscoreCache = new Dictionary<RequestState, HighscoreDataModel>();

        #region Constructors
        public BackendProxy(MainContext context)
            : base(context)
        {

        }
        public BackendProxy(MainContext context, String name)
            : base(context, name)
        {

        }
        #endregion


        #region Properties
        public bool IsFirstLogin
        {
            get
            {
                // A missing key defaults to 1, so a fresh install reads as a first login, while a
                // stored -1 reads as false; once a nonzero value is cached, PlayerPrefs is not
                // read again.
                if (_isFirstLogin == 0)
                {
                    //Always set IsFirstLogin to 1 if it is missing
                    _isFirstLogin = PlayerPrefs.GetInt("IsFirstLogin", 1);
                }
                return _isFirstLogin == 1;
            }
            set
            {
                // False is stored as -1 rather than 0 so the getter does not take it for an unread
                // value and reload it.
                _isFirstLogin = value ? 1 : -1;
                PlayerPrefs.SetInt("IsFirstLogin", _isFirstLogin);
                // Saves at once so the flag persists even if the app ends before PlayerPrefs would
                // otherwise be written.
                PlayerPrefs.Save();
            }
        }

        public Boolean IsOffline
        {
            get
            {
                return _isOffline;
            }
            set
            {
                _isOffline = value;
            }
        }

        protected BackendService Service
        {
            get
            {
                // _service is assigned in Initialize; this cast gives access to the
                // backend-specific request methods.
                return this._service as BackendService;
            }
        }

        public RegisterDataModel RegisterDataModel
        {
            get;
            private set;
        }

        public OAuthTokenDataModel OAuthTokenDataModel
        {
            get;
            private set;
        }

        public GamesDataModel GamesDataModel
        {
            get;
            private set;
        }

        public FacebookConnectDataModel FacebookConnectDataModel
        {
            get;
            private set;
        }

        public HighscoresDataModel SocialHighscore
        {
            get;
            private set;
        }

        public HighscoresDataModel PersonalHighscore
        {
            get;
            private set;
        }

        public HighscoresNationDataModel NationHighscore
        {
            get;
            private set;
        }

        public EuroMatchesDataModel EuroMatches
        {
            get;
            private set;
        }

        public String ServerVersion
        {
            get;
            private set;
        }

        protected ProjectInformation ProjectInformation
        {
            get
            {
                // Read from the MainComponent singleton on every access, not cached.
                return MainComponent.GetInstance().ProjectInformation;
            }
        }
        #endregion


        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // When ValidateIsInitialized returns true, this returns early and skips recreating the
            // service and models, so existing data survives a repeated call.
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }
            base.Initialize(initSettings);

            IPlatform platform = DevicePlatform.GetInstance();

            this._service = BackendService.GetInstance();
            // Eight values fill the pattern; for example, client id "app", version "1.0", and
            // platform fields p, os, 9, de, DE, m give "app/1.0 (p; os; 9; de-DE; m)".
            this._service.UserAgent = String.Format("{0}/{1} ({2}; {3}; {4}; {5}-{6}; {7})",
                    this.ProjectInformation.BasicAuthClientId, this.ProjectInformation.Version.ToString(),
                    platform.Platform, platform.PlatformOs, platform.PlatformOsVersion,
                    platform.DeviceLanguage, platform.DeviceLocale, platform.DeviceModel);

            // All model properties stay null until these lines run, so every request method
            // depends on Initialize.
            RegisterDataModel = new RegisterDataModel(this.Context);
            OAuthTokenDataModel = new OAuthTokenDataModel(this.Context);
            GamesDataModel = new GamesDataModel(this.Context);
            FacebookConnectDataModel = new FacebookConnectDataModel(this.Context);
            PersonalHighscore = new HighscoresDataModel(this.Context);
            SocialHighscore = new HighscoresDataModel(this.Context);
            NationHighscore = new HighscoresNationDataModel(this.Context);
            EuroMatches = new EuroMatchesDataModel(this.Context);

            return this;
        }

        /// <summary>
        /// Sends registration and game data as one transfer object; on success the nested games
        /// object in the response refreshes GamesDataModel, including the Url that later game calls
        /// use.
        /// </summary>
        public RequestState Register(RegisterDataModel registerDataModel, GamesDataModel gameDataModel)
        {
            RegisterDataModelTransferObject registerDto = registerDataModel.ToTransferObject();
            registerDto.GamesDataModelTransferObject = gameDataModel.ToTransferObject();
            return this.Service.Register(registerDto).Succeeded((RequestState state, WebRequestEventArgs args) =>
            {
                WebHeaderCollection headers = state.Response.Headers;
                // The header is optional; when it is absent, ServerVersion keeps its previous
                // value, which is null at first.
                if (headers.AllKeys.Contains("X-Server-Version"))
                {
                    this.ServerVersion = headers["X-Server-Version"];
                }
                RegisterDataModelTransferObject model = this.Service.GetData<RegisterDataModelTransferObject>(state);
                this.RegisterDataModel.Update(model);
                this.GamesDataModel.Update(model.GamesDataModelTransferObject);})
                .Send();
        }
        /// <summary>
        /// Authenticates the token request with the client's Basic credentials and the account that
        /// Register stored; on success later requests switch to the OAuth access token, while on
        /// failure the credentials stay Basic.
        /// </summary>
        public RequestState Login()
        {
            this.Service.Credentials = AuthorizationCredentials.Basic(this.ProjectInformation.BasicAuthClientId, this.ProjectInformation.BasicAuthClientPassword);
            return this.Service.Login(this.RegisterDataModel.AccountUser, this.RegisterDataModel.AccountPassword).Succeeded((RequestState state, WebRequestEventArgs args) =>
            {
                OAuthTokenDataModelTransferObject model = this.Service.GetData<OAuthTokenDataModelTransferObject>(state);
                this.OAuthTokenDataModel.Update(model);
                this.Service.Credentials = AuthorizationCredentials.OAuth(this.OAuthTokenDataModel.AccessToken);
            }).Send();
        }
        /// <summary>
        /// Needs the RefreshToken from an earlier successful Login; it follows the same
        /// Basic-then-OAuth credential switch as Login.
        /// </summary>
        public RequestState LoginRefresh()
        {
            this.Service.Credentials = AuthorizationCredentials.Basic(this.ProjectInformation.BasicAuthClientId, this.ProjectInformation.BasicAuthClientPassword);
            return this.Service.LoginRefresh(this.OAuthTokenDataModel.RefreshToken).Succeeded((RequestState state, WebRequestEventArgs args) =>
            {
                OAuthTokenDataModelTransferObject model = this.Service.GetData<OAuthTokenDataModelTransferObject>(state);
                this.OAuthTokenDataModel.Update(model);
                this.Service.Credentials = AuthorizationCredentials.OAuth(this.OAuthTokenDataModel.AccessToken);
            }).Send();
        }
        /// <summary>
        /// Fetches the game by the project Uuid and fills GamesDataModel, whose Url the Facebook,
        /// highscore and welcome calls build on.
        /// </summary>
        public RequestState LoadGame()
        {
            return this.Service.LoadGame(this.ProjectInformation.Uuid).Succeeded((RequestState state, WebRequestEventArgs args)
                =>
            {
                GamesDataModelTransferObject model = this.Service.GetData<GamesDataModelTransferObject>(state);
                this.GamesDataModel.Update(model);
            }).Send();
        }
        public RequestState LoadFacebookConnect(IRequestStateListener listener = null)
        {
            // The listener is attached even when it is null and the default is used.
            return this.Service.LoadFacebookConnect(this.GamesDataModel.Url, this.RegisterDataModel.AccountUser)
                .Succeeded(this.OnUpdateFacebookConnect).AddRequestStateListener(listener).Send();
        }
        public RequestState UpdateFacebookConnect(FacebookConnectDataModel model, RequestStateInterceptor stateInterceptor = null)
        {
            // The interceptor is attached as the request's listener, just as LoadFacebookConnect
            // attaches its listener.
            return this.Service.UpdateFacebookConnect(this.GamesDataModel.Url, this.RegisterDataModel.AccountUser, model.ToTransferObject())
                .Succeeded(this.OnUpdateFacebookConnect).AddRequestStateListener(stateInterceptor).Send();
        }
        /// <summary>
        /// Serves as the success callback for both loading and updating; it copies the returned
        /// Nation onto the profile held by FacebookApiProxy, so that proxy must be registered in
        /// the context.
        /// </summary>
        private void OnUpdateFacebookConnect(RequestState state, WebRequestEventArgs args)
        {
            FacebookConnectTransferObject model = this.Service.GetData<FacebookConnectTransferObject>(state);
            this.Context.GetProxy<FacebookApiProxy>().FacebookProfile.Nation = model.Nation;
            this.FacebookConnectDataModel.Update(model);
        }
        public RequestState DeleteFacebookConnect()
        {
            return this.Service.DeleteFacebookConnect(this.GamesDataModel.Url, this.RegisterDataModel.AccountUser)
                .Succeeded(this.OnDeleteFacebookConnect).Send();
        }
        private void OnDeleteFacebookConnect(RequestState state, WebRequestEventArgs args)
        {
            // Mirrors the server-side deletion by clearing the local model.
            this.FacebookConnectDataModel.Clear();
        }
        public RequestState CreateHighscore(HighscoreDataModel model)
        {
            // First step: this request only creates the entry, and the score data goes out in the
            // follow-up update. The model is cached before Send so the callback can find it.
            RequestState state = this.Service.CreateHighscore(this.GamesDataModel.Url).Succeeded(OnHighscoreCreationSuccess);
            this._highscoreCache.Add(state, model);

            return state.Send();
        }
        private void OnHighscoreCreationSuccess(RequestState state, WebRequestEventArgs args)
        {
            // The new entry's UUID is taken as the last 36 characters of the Location header, the
            // length of a hyphenated GUID; for example,
            // ".../highscores/123e4567-e89b-12d3-a456-426614174000" yields that suffix.
            string location = state.Response.Headers["location"];
            string strUuid = location.Substring(location.Length - 36);
            HighscoreDataModel model = this._highscoreCache[state];
            // The entry for the create request is dropped here, and the model is re-added below
            // under the update request's state.
            this._highscoreCache.Remove(state);
            model.Uuid = new Guid(strUuid);
            model.AccountUuid = this.RegisterDataModel.AccountUser;
            HighscoreDataModelTransferObject dto = model.ToTransferObject();
            // Profile is cleared before the update is sent.
            dto.Profile = null;

            RequestState newRequestState = this.UpdateHighscore(dto);
            // UpdateHighscore has already sent the request, so OnHighscoreUpdateSuccess finds the
            // model only if the response is handled after this line runs.
            this._highscoreCache.Add(newRequestState, model);
        }
        private RequestState UpdateHighscore(HighscoreDataModelTransferObject dto)
        {
            return this.Service.UpdateHighscore(this.GamesDataModel.Url, dto)
                .Succeeded(OnHighscoreUpdateSuccess)
                .Send();
        }
        /// <summary>
        /// Applies the server's returned data to the same model object that was passed to
        /// CreateHighscore, so the caller's instance receives the final values.
        /// </summary>
        private void OnHighscoreUpdateSuccess(RequestState state, WebRequestEventArgs args)
        {
            HighscoreDataModel model = this._highscoreCache[state];
            this._highscoreCache.Remove(state);

            HighscoreDataModelTransferObject dto = this.Service.GetData<HighscoreDataModelTransferObject>(state);

            model.Update(dto);
        }
        public RequestState LoadPersonalHighscore()
        {
            return this.Service.LoadHighscorePersonal(this.GamesDataModel.Url).Succeeded(OnHighscorePersonalSuccess)
                .Send();
        }
        private void OnHighscorePersonalSuccess(RequestState state, WebRequestEventArgs args)
        {
            HighscoresDataModelTransferObject dto = this.Service.GetData<HighscoresDataModelTransferObject>(state);
            // Logs the number of returned scores at warning level before updating the model.
            Debug.LogWarning("OnHighscorePersonalSuccess: " + dto.Scores.Count);
            this.PersonalHighscore.Update(dto);
        }
        public RequestState LoadSocialHighscore()
        {
            return this.Service.LoadHighscoreSocial(this.GamesDataModel.Url).Succeeded(OnHighscoreSocialSuccess)
                .Completed(new RequestStateHandlerProxy((RequestState state, WebRequestEventArgs args)
                =>
                {
                    Debug.LogWarning("Request Completed: StatusType: " + state.Response.StatusType + "; HttpStatus: " + state.Response.HttpStatus);
                }
                 )).Send();
        }
        private void OnHighscoreSocialSuccess(RequestState state, WebRequestEventArgs args)
        {
            HighscoresDataModelTransferObject dto = this.Service.GetData<HighscoresDataModelTransferObject>(state);
            this.SocialHighscore.Update(dto);
        }
        public RequestState LoadNationHighscore()
        {
            return this.Service.LoadHighscoreNation(this.GamesDataModel.Url).Succeeded(OnHighscoreNationSuccess)
                .Completed(new RequestStateHandlerProxy((RequestState state, WebRequestEventArgs args)
                =>
                {
                    Debug.LogWarning("Request Completed: StatusType: " + state.Response.StatusType + "; HttpStatus: " + state.Response.HttpStatus);
                }
                 )).Send();
        }
        private void OnHighscoreNationSuccess(RequestState state, WebRequestEventArgs args)
        {
            HighscoresNationDataModelTransferObject dto = this.Service.GetData<HighscoresNationDataModelTransferObject>(state);
            this.NationHighscore.Update(dto);
        }

        public RequestState Ping(IRequestStateListener listener = null)
        {
            RequestState requestState = this.Service.Ping();

            // The request timeout is set to 5 before the request is sent.
            requestState.Request.Timeout = 5;

            // The listener is attached before Send so it can observe the request's outcome.
            requestState.AddRequestStateListener(listener);
            return requestState.Send();
        }
        public RequestState LoadWelcome()
        {
            return this.Service.LoadWelcome(GamesDataModel.Url).Succeeded(this.OnWelcomeSuccess).Send();
        }
        /// <summary>
        /// The welcome response carries both the match data and a nation highscore, so LoadWelcome
        /// also refreshes NationHighscore without a separate LoadNationHighscore call.
        /// </summary>
        private void OnWelcomeSuccess(RequestState state, WebRequestEventArgs args)
        {
            WelcomeDataTransferObject welcome = this.Service.GetData<WelcomeDataTransferObject>(state);
            this.EuroMatches.Update(welcome.EuroMatches);
            this.NationHighscore.Update(welcome.NationHighscore);
        }
    }
}
