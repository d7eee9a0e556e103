/*
 * Shared client in which each method sets the shared ContentType property and then makes one
 * ExecuteRequest call from the base class. That call gets a label, a URL, an optional body and
 * sometimes an HTTP method, and returns a RequestState. Sign-in, game loading, ping and welcome
 * build their URL from the project URL held by MainComponent. Social-link and highscore calls
 * build it from a base URI given by the caller. Because the instance is shared, ContentType holds
 * whatever the most recent call set.
 */
using System;
using Priletro.Games.GameTwo.Shared.Data;

namespace Priletro.Games.GameTwo.Shared.Services
{
   
    public class BackendService : AbstractService, IBackendService
    {
        
        private static BackendService _instance;

        /// <summary>
        /// The protected constructor fixes the serializer, encrypter and compressor used for every
        /// request.
        /// </summary>
        protected BackendService() : base(new JsonSerializer(), new DefaultEncrypter(), new DefaultCompressor()) { }
        
        public static BackendService GetInstance()
        {
            return _instance ?? (_instance = new BackendService());
        }

        /// <summary>
        /// Read from MainComponent on each access, so a changed project URL takes effect on the
        /// next call.
        /// </summary>
        protected ProjectInformation ProjectInformation
        {
            get { return MainComponent.GetInstance().ProjectInformation; }
        }

        public RequestState Register(RegisterDataModelTransferObject dto)
        {
            ContentType = "application/vnd.priletro.register-v0+json";
            // The same transfer type is used for the request body and the response.
            return ExecuteRequest<RegisterDataModelTransferObject, RegisterDataModelTransferObject>("Register", ProjectInformation.URL + "/v1/auth/register", dto, "POST");
        }

        public RequestState Login(string username, string password)
        {
            ContentType = "application/x-www-form-urlencoded";
            
            // Uses the OAuth 2 password grant as a form-encoded body. A null name or password is
            // sent as empty, and escaping keeps characters such as & or = from splitting the form
            // fields.
            string strData = String.Format("grant_type=password&username={0}&password={1}", Uri.EscapeDataString(username ?? ""), Uri.EscapeDataString(password ?? ""));
            return ExecuteRequest<string, OAuthTokenDataModelTransferObject>("Token", ProjectInformation.URL + "/oauth/token", strData, "POST");
        }

        public RequestState LoginRefresh(string refreshToken)
        {
            ContentType = "application/x-www-form-urlencoded";

            // Uses the refresh_token grant against the same token endpoint as Login, escaped as there.
            string strData = String.Format("grant_type=refresh_token&refresh_token={0}", Uri.EscapeDataString(refreshToken ?? ""));
            return ExecuteRequest<string, OAuthTokenDataModelTransferObject>("Token", ProjectInformation.URL + "/oauth/token", strData, "POST");
        }

        public RequestState LoadGame(string uuid)
        {
            ContentType = "application/vnd.priletro.games-v0+json";
            // No method is passed, so the base class's default applies and there is no body.
            return ExecuteRequest<string, GamesDataModelTransferObject>("Games", ProjectInformation.URL + "/v1/auth/games/" + uuid, null);
        }

        public RequestState LoadFacebookConnect(Uri baseUrl, string uuid)
        {
            ContentType = "application/vnd.priletro.fbconnect-v0+json";
            return ExecuteRequest<FacebookConnectTransferObject, FacebookConnectTransferObject>("Connect", baseUrl + "/v1/gametwo/connect/facebook/" + uuid, null);
        }

        public RequestState UpdateFacebookConnect(Uri baseUrl, string uuid, FacebookConnectTransferObject dto)
        {
            ContentType = "application/vnd.priletro.fbconnect-v0+json";
            // Sends the updated link data with PUT to the same path that LoadFacebookConnect
            // reads.
            return ExecuteRequest<FacebookConnectTransferObject, FacebookConnectTransferObject>("Connect", baseUrl + "/v1/gametwo/connect/facebook/" + uuid, dto, "PUT");
        }

        public RequestState DeleteFacebookConnect(Uri baseUrl, string uuid)
        {
            ContentType = "application/vnd.priletro.fbconnect-v0+json";
            return ExecuteRequest<FacebookConnectTransferObject, FacebookConnectTransferObject>("DeleteFacebookConnect", baseUrl + "/v1/gametwo/connect/facebook/" + uuid, null, "DELETE");
        }

        public RequestState CreateHighscore(Uri baseUrl)
        {
            ContentType = "application/vnd.priletro.highscore-v0+json";
            // Sends POST with no body and leaves the response untyped.
            return ExecuteRequest<object, object>("HighscoreCreate", baseUrl + "/v1/gametwo/highscore/", null, "POST");
        }

        public RequestState UpdateHighscore(Uri baseUrl, HighscoreDataModelTransferObject dto)
        {
            ContentType = "application/vnd.priletro.highscore-v0+json";
            // The record's Uuid forms the last path segment, so dto must carry it.
            return ExecuteRequest<HighscoreDataModelTransferObject, HighscoreDataModelTransferObject>("HighscoreUpdate", baseUrl + "/v1/gametwo/highscore/" + dto.Uuid, dto, "PUT");
        }

        public RequestState LoadHighscorePersonal(Uri baseUrl)
        {
            ContentType = "application/vnd.priletro.highscore-v0+json";
            return ExecuteRequest<object, HighscoreDataModelTransferObject>("HighscorePersonal", baseUrl + "/v1/gametwo/highscore/personal", null);
        }

        public RequestState LoadHighscoreSocial(Uri baseUrl)
        {
            ContentType = "application/vnd.priletro.highscore-v0+json";
            return ExecuteRequest<object, HighscoreDataModelTransferObject>("HighscoreSocial", baseUrl + "/v1/gametwo/highscore/social", null);
        }

        public RequestState LoadHighscoreNation(Uri baseUrl)
        {
            // The nation list uses its own content type and response type, unlike the personal and
            // social reads.
            ContentType = "application/vnd.priletro.highscore-nation-v0+json";
            return ExecuteRequest<object, HighscoresNationDataModelTransferObject>("HighscoreNation", baseUrl + "/v1/gametwo/highscore/nation", null);
        }

        public RequestState Ping()
        {
            ContentType = "application/vnd.priletro.ping-v0+json";
            // Builds its URL from the project URL rather than from a caller-given base.
            return ExecuteRequest<object, HighscoreDataModelTransferObject>("Ping", ProjectInformation.URL + "/v1/auth/ping", null);
        }

        public RequestState LoadWelcome(Uri baseUrl)
        {
            ContentType = "application/vnd.priletro.welcome-v0+json";
            // The URL comes from ProjectInformation.URL, while baseUrl does not appear in the
            // request.
            return ExecuteRequest<object, EuroMatchesDataTransferObject>("LoadWelcome", ProjectInformation.URL + "/v1/gametwo/welcome", null);
        }
    }
}
