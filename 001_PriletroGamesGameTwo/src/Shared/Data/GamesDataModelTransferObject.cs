/*
 * Holds one game entry's identifier, package name, name, URL and minimum client version, each
 * mapped to a camelCase JSON key. It also gives a Clone that copies every member and a ToString
 * that produces a readable line for logs.
 */
using System;
using Newtonsoft.Json;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Shared.Data
{
    public class GamesDataModelTransferObject : BaseTransferObject
    {
        [JsonProperty("uuid")]
        public Guid Uuid
        {
            get;
            set;
        }

        [JsonProperty("packageName")]
        public string PackageName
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

        [JsonProperty("url")]
        public string Url
        {
            get;
            set;
        }

        [JsonProperty("minClientVersion")]
        public string MinClientVersion
        {
            get;
            set;
        }

        #region implemented abstract members of TransferObject

        /// <summary>
        /// Builds a new instance and assigns each of the five properties. A Guid is a value type
        /// and strings are immutable, so the copy shares no mutable state with the source.
        /// </summary>
        public override ITransferObject Clone()
        {
            return new GamesDataModelTransferObject
            {
                Uuid = Uuid,
                PackageName = PackageName,
                Name = Name,
                Url = Url,
                MinClientVersion = MinClientVersion
            };
        }

        /// <summary>
        /// Uses the runtime type name, so a subclass reports its own name. A null string property
        /// appears as nothing between the quotes, because C# concatenation treats null as empty.
        /// </summary>
        public override string ToString()
        {
            return "[" + this.GetType().Name +
                " Uuid: '" + Uuid +
                "' PackageName: '" + PackageName +
                "' Name: '" + Name +
                "' Url: '" + Url +
                "' MinClientVersion: '" + MinClientVersion + "']";
        }

        #endregion
    }
}
