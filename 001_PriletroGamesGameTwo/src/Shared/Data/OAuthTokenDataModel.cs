/*
 * Keeps the backend token with an absolute UTC Expiration, while the wire form only carries a
 * lifetime in seconds. Update turns ExpiresIn into Expiration and sets how early WillExpireSoon
 * becomes true; ToTransferObject turns the time left back into seconds. Before any Update,
 * Expiration is DateTime's default, so WillExpireSoon is already true.
 */
using System;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The backend's access token, its refresh token and when the access token expires.
    /// </summary>
    public class OAuthTokenDataModel : BaseDataModel<OAuthTokenDataModelTransferObject, OAuthTokenDataModel>
    {
        /// <summary>
        /// A token that expires within this time is refreshed.
        /// </summary>
        private static readonly TimeSpan ExpiryMargin = TimeSpan.FromMinutes(5);

        private string _accessToken;
        private string _tokenType;
        private string _refreshToken;
        private DateTime _expiration;
        /// <summary>
        /// Set only by Update and added to the current time in WillExpireSoon; it is zero before
        /// the first Update.
        /// </summary>
        private TimeSpan _expiryMargin;

        public OAuthTokenDataModel(MainContext context)
            : base(context)
        {
        }

        #region Properties
        public string AccessToken
        {
            get { return _accessToken; }
            // Each setter hands its name and backing field to SetProperty, as in the other data
            // models.
            set { SetProperty("AccessToken", ref _accessToken, value); }
        }

        public string TokenType
        {
            get { return _tokenType; }
            set { SetProperty("TokenType", ref _tokenType, value); }
        }

        public string RefreshToken
        {
            get { return _refreshToken; }
            set { SetProperty("RefreshToken", ref _refreshToken, value); }
        }

        /// <summary>
        /// UTC time at which the access token expires.
        /// </summary>
        public DateTime Expiration
        {
            get { return _expiration; }
            set { SetProperty("Expiration", ref _expiration, value); }
        }

        /// <summary>
        /// E.g. a token with ExpiresIn 3600 gets a 5 minute margin, so this reports true from 55
        /// minutes after Update onward.
        /// </summary>
        public bool WillExpireSoon
        {
            get { return DateTime.UtcNow + _expiryMargin >= Expiration; }
        }
        #endregion Properties

        protected override void Update(OAuthTokenDataModelTransferObject data, Action disableChangeLogging)
        {
            AccessToken = data.AccessToken;
            TokenType = data.TokenType;
            RefreshToken = data.RefreshToken;
            // The lifetime counts from this call. With ExpiresIn 120, which is not over 300 s, the
            // margin is 12 s and WillExpireSoon turns true 108 s after Update; ExpiresIn 0 makes
            // it true at once.
            Expiration = DateTime.UtcNow.AddSeconds(data.ExpiresIn);
            // A token that lives no longer than the margin is refreshed in the last tenth of its life.
            _expiryMargin = data.ExpiresIn > ExpiryMargin.TotalSeconds ? ExpiryMargin : TimeSpan.FromSeconds(data.ExpiresIn / 10.0);
        }

        public override IDataModel<OAuthTokenDataModelTransferObject, OAuthTokenDataModel> Clone()
        {
            return new OAuthTokenDataModel(Context)
                   {
                       AccessToken = AccessToken,
                       TokenType = TokenType,
                       RefreshToken = RefreshToken,
                       Expiration = Expiration
                   };
        }

        /// <summary>
        /// ExpiresIn is the time left from now, cut toward zero by the int cast, e.g. 90.7 s gives
        /// 90; a past Expiration gives a negative number.
        /// </summary>
        public override OAuthTokenDataModelTransferObject ToTransferObject()
        {
            return new OAuthTokenDataModelTransferObject()
                   {
                       AccessToken = AccessToken,
                       TokenType = TokenType,
                       ExpiresIn = (int)(Expiration - DateTime.UtcNow).TotalSeconds,
                       RefreshToken = RefreshToken
                   };
        }
    }
}
