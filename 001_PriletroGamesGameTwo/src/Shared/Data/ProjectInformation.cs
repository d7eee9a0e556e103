using System;
using Tordedex.Oase.Core;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The build's settings, kept on the MainComponent: the backend it talks to, the game's id,
    /// the OAuth client credentials and the client version.
    /// </summary>
    [Serializable]
    public class ProjectInformation
    {
        /// <summary>
        /// Base URL of the backend, without a trailing slash.
        /// </summary>
        public string URL;

        public string Uuid;

        public string BasicAuthClientId;

        public string BasicAuthClientPassword;

        public OaseEnvironment Backend;

        [SerializeField]
        private string _version;

        public VersionInformation Version
        {
            get { return new VersionInformation(_version); }
        }
    }
}
