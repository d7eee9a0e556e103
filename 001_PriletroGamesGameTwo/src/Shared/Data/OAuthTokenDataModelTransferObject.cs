/*
 * Maps the snake_case keys of the token answer onto four properties; OAuthTokenDataModel reads it
 * in Update and produces it in ToTransferObject. A missing expires_in leaves ExpiresIn at 0, which
 * the model treats as due for refresh at once.
 */
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The OAuth 2 token answer (RFC 6749).
    /// </summary>
    public class OAuthTokenDataModelTransferObject : BaseTransferObject
    {
        [JsonProperty("access_token")]
        public string AccessToken
        {
            get;
            set;
        }

        [JsonProperty("token_type")]
        public string TokenType
        {
            get;
            set;
        }

        /// <summary>
        /// Lifetime of the access token in seconds.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn
        {
            get;
            set;
        }

        [JsonProperty("refresh_token")]
        public string RefreshToken
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Holds only strings and an int, so this member-wise copy shares nothing changeable with
        /// the source.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new OAuthTokenDataModelTransferObject
            {
                AccessToken = AccessToken,
                TokenType = TokenType,
                ExpiresIn = ExpiresIn,
                RefreshToken = RefreshToken
            };
        }

        #endregion
    }
}
