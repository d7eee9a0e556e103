/*
 * One entry of FacebookConnectTransferObject.Friends: four strings under their JsonProperty keys,
 * with a member-wise Clone and a ToString that names each field.
 */
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class FacebookFriendTransferObject : BaseTransferObject
    {
        [JsonProperty("facebookId")]
        public string FacebookId
        {
            get;
            set;
        }

        [JsonProperty("name")]
        public string Name
        {
            get;
            set;
        }

        [JsonProperty("nation")]
        public string Nation
        {
            get;
            set;
        }

        [JsonProperty("profileImageUrl")]
        public string ProfileImageUrl
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Strings cannot be changed in place, so copying the four references yields a clone that
        /// is independent of the source.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new FacebookFriendTransferObject
            {
                FacebookId = FacebookId,
                Name = Name,
                Nation = Nation,
                ProfileImageUrl = ProfileImageUrl
            };
        }

        /// <summary>
        /// Each value sits in single quotes after its name; a null value prints as nothing, e.g.
        /// Nation: ''.
        /// </summary>
        public override string ToString()
        {
            return "[" + this.GetType().Name +
                " FacebookId: '" + FacebookId +
                "' Name: '" + Name +
                "' Nation: '" + Nation +
                "' ProfileImageUrl: '" + ProfileImageUrl + "']";
        }

        #endregion
    }
}
