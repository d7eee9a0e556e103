/*
 * Static event hub through which any object can ask for a new environment to spawn at a position.
 * Subscriptions live as long as the static class, beyond any one scene.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core
{
    public static class GameEventSystem
    {
        public static event EventHandler<PositionArgs> SpawnNewEnvironment;
        public static void OnSpawnNewEnvironment( object sender, PositionArgs e )
        {
            // Copying to a local first means an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            EventHandler<PositionArgs> handler = SpawnNewEnvironment;
            if (handler != null) handler( sender, e );
        }
    }
}
