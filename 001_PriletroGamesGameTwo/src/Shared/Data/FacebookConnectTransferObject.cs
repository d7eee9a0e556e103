/*
 * Carries a Facebook connection as JSON: nation, access token, an optional last-refresh time, an
 * expiration, permission strings and a list of FacebookFriendTransferObject entries, each under
 * its JsonProperty key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class FacebookConnectTransferObject : BaseTransferObject
    {
        [JsonProperty("nation")]
        public string Nation
        {
            get;
            set;
        }

        [JsonProperty("accessToken")]
        public string AccessToken
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a missing or null lastRefresh stays null; Expiration is not nullable, and a
        /// missing key leaves it at default(DateTimeOffset).
        /// </summary>
        [JsonProperty("lastRefresh")]
        public DateTimeOffset? LastRefresh
        {
            get;
            set;
        }

        [JsonProperty("expiration")]
        public DateTimeOffset Expiration
        {
            get;
            set;
        }

        [JsonProperty("permissions")]
        public string[] Permissions
        {
            get;
            set;
        }

        [JsonProperty("friends")]
        public List<FacebookFriendTransferObject> Friends
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Friends are cloned into a new list, but the Permissions array is assigned as is, so both
        /// objects share it; a null Friends makes Select throw.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new FacebookConnectTransferObject
            {
                Nation = Nation,
                AccessToken = AccessToken,
                LastRefresh = LastRefresh,
                Expiration = Expiration,
                Permissions = Permissions,
                Friends = Friends.Select(i => (FacebookFriendTransferObject)i.Clone()).ToList()
            };
        }

        #endregion
    }
}
