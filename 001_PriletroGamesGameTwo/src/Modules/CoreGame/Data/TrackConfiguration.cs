/*
 * Serializable description of one track: its id, type, difficulty, collectable points and prefab,
 * plus an optional reference to the spawned Track instance. The instance can be set only once
 * through SetTrackInstance, or it can be supplied to Clone, which copies every other field into a
 * new configuration bound to that instance. Dispose drops both the prefab and the instance
 * references.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    [System.Serializable]
    public class TrackConfiguration
    {
        public int Id;
        public TrackTypes Type;
        public Difficulty Difficulty = Difficulty.Normal;
        public int CollectablePoints;

        public Track TrackPrefab;
        
        private Track _trackInstance;
        public Track TrackInstance => _trackInstance;

        public void SetTrackInstance(Track instance)
        {
            // Later calls are ignored once an instance is held; only Dispose clears it.
            if(null != _trackInstance) return;
            _trackInstance = instance;
        }

        public void Dispose()
        {
            TrackPrefab = null;
            _trackInstance = null;
        }

        public TrackConfiguration Clone(Track trackInstance)
        {
            return new TrackConfiguration()
            {
                Id = Id,
                Type = Type, 
                Difficulty = Difficulty, 
                CollectablePoints = CollectablePoints,
                TrackPrefab = TrackPrefab,
                _trackInstance = trackInstance,
            };
        }
    }
}
