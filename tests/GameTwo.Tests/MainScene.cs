using System;
using System.IO;
using System.Reflection;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine.StandIn;

namespace GameTwo.Tests
{
    /// <summary>The real Main scene, started afresh as the player starts it.</summary>
    internal static class MainScene
    {
        public static RouteTypes? Active => Router.GetInstance().ActiveRouteTarget?.RouteType;

        /// <summary>The Router is the game's own singleton, which the engine's reset does not reach.</summary>
        public static void ResetRouter() => typeof(Router).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        /// <summary>Loads Main with the PlayerPrefs file, first writing prefs to it unless prefs is null (default: a later start, the lobby).</summary>
        public static void Load(string prefsPath, string prefs = "{\"IsFirstLogin\": -1}")
        {
            Host.Reset();
            ResetRouter();
            if (prefs != null) File.WriteAllText(prefsPath, prefs);
            Host.PlayerPrefsPath = prefsPath;
            Host.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
            Host.LoadScene("Main");
        }
    }
}
