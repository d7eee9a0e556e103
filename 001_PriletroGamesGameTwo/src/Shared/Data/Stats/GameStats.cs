/*
 * Keeps one run's score, run type, track list id and ambassador in a lazily created shared
 * instance. ClearInstance drops it, so the next read of Instance builds a fresh object with a new
 * ScoreStats.
 */
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Shared.Data.Stats;

namespace Priletro.Games.GameTwo.Shared.Data.Stats
{
    public class GameStats
    {
        private ScoreStats score;

        public RunTypes RunType;
        public int TrackListId;
        
        private static GameStats instance;

        public GameStats()
        {
            score = new ScoreStats();
        }

        public ScoreStats Score { get { return score; } }

        public AmbassadorTypes Ambassador { get; set; }
        
        public static void ClearInstance()
        {
            if (instance == null)
            {
                return;
            }

            // Code still holding the old object will now get null from Score.
            instance.score = null;
            instance = null;
        }

        public static GameStats Instance
        {
            get
            {
                if (instance == null)
                {
                    // Created on the first read, or on the first read after ClearInstance.
                    instance = new GameStats();
                }

                return instance;
            }
        }
    }
}
