// Stand-in for the Facebook SDK for Unity: the access token of the logged-in (stand-in) user.
using System;
using System.Collections.Generic;

namespace Facebook.Unity {

    public class AccessToken {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; }
        public string UserId { get; }
        public DateTime ExpirationTime { get; }
        public IEnumerable<string> Permissions { get; }
        public DateTime? LastRefresh { get; }

        /// <summary>
        /// This stub takes any arguments, whereas the SDK throws on an empty token string or user
        /// id.
        /// </summary>
        internal AccessToken(string tokenString, string userId, DateTime expirationTime,
                             IEnumerable<string> permissions, DateTime? lastRefresh) {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions;
            LastRefresh = lastRefresh;
        }
    }
}
