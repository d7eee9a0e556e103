using System;
using System.IO;
using System.Reflection;
using System.Threading;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Routing;
using UnityEngine.StandIn;
using Xunit;

namespace GameTwo.Tests
{
    /// <summary>The real Main scene, started afresh as the player starts it.</summary>
    internal static class MainScene
    {
        public static RouteTypes? Active => Router.GetInstance().ActiveRouteTarget?.RouteType;

        /// <summary>The Router is the game's own singleton, which the engine's reset does not reach.</summary>
        public static void ResetRouter() => typeof(Router).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        /// <summary>Runs frames of step seconds for the given time.</summary>
        public static void Run(float seconds, float step = 0.1f)
        {
            for (float t = 0; t < seconds; t += step) Host.Frame(step);
        }

        /// <summary>Runs frames of step seconds until done, failing with the message after 30 seconds of real time (or the given ones).</summary>
        public static void RunUntil(Func<bool> done, Func<string> message, float step = 0.1f, float seconds = 30)
        {
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !done(); Thread.Sleep(2))
            {
                Assert.True(DateTime.UtcNow < end, message());
                Host.Frame(step);
            }
        }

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
