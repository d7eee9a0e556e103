/*
 * Carries the registration to and from the backend as JSON. Newtonsoft.Json maps each property to
 * the camelCase key named in its JsonProperty attribute. The same type serves as the request and
 * the answer, with the nested game object added to the answer. Clone builds a deep copy, and
 * ToString gives a log line.
 */
using System;
using Newtonsoft.Json;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// Body and answer of the device registration: the device goes up, the account credentials
    /// and the game come back.
    /// </summary>
    public class RegisterDataModelTransferObject : BaseTransferObject
    {
        /// <summary>
        /// Each JsonProperty key must match the backend's field name exactly; renaming a C#
        /// property leaves the JSON key unchanged.
        /// </summary>
        [JsonProperty("uuid")]
        public Guid Uuid
        {
            get;
            set;
        }

        [JsonProperty("model")]
        public string Model
        {
            get;
            set;
        }

        [JsonProperty("platform")]
        public string Platform
        {
            get;
            set;
        }

        [JsonProperty("platformOs")]
        public string PlatformOs
        {
            get;
            set;
        }

        [JsonProperty("platformOsVersion")]
        public string PlatformOsVersion
        {
            get;
            set;
        }

        [JsonProperty("locale")]
        public string Locale
        {
            get;
            set;
        }

        [JsonProperty("accountUser")]
        public string AccountUser
        {
            get;
            set;
        }

        [JsonProperty("accountPassword")]
        public string AccountPassword
        {
            get;
            set;
        }

        /// <summary>
        /// The nested game object under the "game" key, held as its own transfer object.
        /// </summary>
        [JsonProperty("game")]
        public GamesDataModelTransferObject GamesDataModelTransferObject
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Copies the value fields and clones the game object through its own Clone, casting the
        /// result back, so the copy shares no game instance with this object.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new RegisterDataModelTransferObject
            {
                Uuid = Uuid,
                Model = Model,
                Platform = Platform,
                PlatformOs = PlatformOs,
                PlatformOsVersion = PlatformOsVersion,
                Locale = Locale,
                AccountUser = AccountUser,
                AccountPassword = AccountPassword,
                GamesDataModelTransferObject = (GamesDataModelTransferObject)GamesDataModelTransferObject.Clone()
            };
        }

        /// <summary>
        /// Lists the device fields and the account user but leaves out AccountPassword and the game
        /// object, so the password never appears in the text.
        /// </summary>
        public override string ToString()
        {
            return "[" + this.GetType().Name +
                " Uuid: '" + Uuid +
                "' Model: '" + Model +
                "' Platform: '" + Platform +
                "' PlatformOs: '" + PlatformOs +
                "' PlatformOsVersion: '" + PlatformOsVersion +
                "' Locale: '" + Locale +
                "' AccountUser: '" + AccountUser + "']";
        }

        #endregion
    }
}
