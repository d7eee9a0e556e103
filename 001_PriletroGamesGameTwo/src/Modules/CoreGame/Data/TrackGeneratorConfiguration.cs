/*
 * ScriptableObject that hands out the sequence of track configurations to spawn, either from a
 * fixed TrackList or from a seeded list of indices into Tracks. One of the Initialize methods must
 * run first: each sets the mode and calls Reset. In list mode Reset picks TrackLists[TrackListId];
 * in random mode it refills the id buffer from System.Random instances derived from Seed.
 * GetNextTrack then advances SpawnedTrackCount, which starts at -1 so the first call yields index
 * 0. In random mode, consumed ids are cycled back once the buffer runs dry.
 */
using System.Collections.Generic;
using Assets.Source.Priletro.Games.GameTwo.Modules.CoreGame.Data;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
using UnityEngine;
using Random = System.Random;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    public class TrackGeneratorConfiguration : ScriptableObject
    {
        public long Seed { get; private set; }
        public int ModuleRange { get; private set; }

        public int TrackListId = 0;
        public bool UseTrackList { get; set; }
        
        public int RandomizerAmount = 1;
        public int RandomizerMultiplier = 1;
        public int GeneratedIdBufferLength = 1000;
        public int TrackGroupCount = 5;
        
        public SpecialSpawnConfiguration SpecialSpawnConfiguration;
        public TrackMovementSettings MovementSettings;
        
        public TrackConfiguration StartTrack;
        public TrackConfiguration FallbackTrack;
        public TrackConfiguration RespawnTrack;
        public List<TrackConfiguration> Tracks;
        public List<TrackList> TrackLists;
        
        private Queue<int> _generatedTrackIds;
        private Queue<int> _usedTrackIds;
        private TrackList _currentTrackList;

        public int SpawnedTrackCount { get; private set; }
        /// <summary>
        /// True once SpawnedTrackCount reaches the last index of the current list; it reads
        /// _currentTrackList, which only Reset assigns, and only in list mode.
        /// </summary>
        public bool HasReachedTracklistEnd => SpawnedTrackCount >= _currentTrackList.Tracks.Count - 1;

        private Dictionary<int, TrackConfiguration> _trackConfigPool;

        /// <summary>
        /// moduleRange is the exclusive upper bound for generated ids, and those ids index Tracks,
        /// so it must not exceed Tracks.Count.
        /// </summary>
        public void Initialize(long seed, int moduleRange)
        {
            UseTrackList = false;
            Seed = seed;
            ModuleRange = moduleRange;
            Reset();
        }

        /// <summary>
        /// trackListId indexes TrackLists, and Reset reads it right away.
        /// </summary>
        public void InitializeWithTrackList(int trackListId)
        {
            UseTrackList = true;
            TrackListId = trackListId;
            Reset();
        }
        
        /// <summary>
        /// Uses the TrackListId already serialized on the asset.
        /// </summary>
        public void InitializeWithConfigTrackList()
        {
            UseTrackList = true;
            Reset();
        }

        public TrackConfiguration GetNextTrack()
        {
            if (UseTrackList)
            {
                SpawnedTrackCount++;
                // The modulo wraps the list, so with 3 tracks successive calls yield indices 0, 1,
                // 2, 0 and so on.
                var index = SpawnedTrackCount % _currentTrackList.Tracks.Count;
                return _currentTrackList.Tracks[index];
            }

            if (_generatedTrackIds.Count == 0)
            {
                // the buffer is used up: the used ids come round again in the same order
                _generatedTrackIds = _usedTrackIds;
                _usedTrackIds = new Queue<int>();
            }
            int next = _generatedTrackIds.Dequeue();
           
             
            // Every id handed out is kept, so the same sequence can be replayed once the buffer is
            // exhausted.
            _usedTrackIds.Enqueue(next);
            
            SpawnedTrackCount++;

            return Tracks[next];
        }

        public void Reset()
        {
            if (UseTrackList)
            {
                _currentTrackList = TrackLists[TrackListId];
                SpawnedTrackCount = -1;
                return;
            }
            _generatedTrackIds = new Queue<int>();
            _usedTrackIds = new Queue<int>();
            _trackConfigPool = new Dictionary<int, TrackConfiguration>();
            SpawnedTrackCount = -1;
            
            Prepare();
        }

        /// <summary>
        /// Fills the buffer with GeneratedIdBufferLength rounds, each taking one id from every
        /// randomizer in order, for GeneratedIdBufferLength × RandomizerAmount ids in [0,
        /// ModuleRange). Randomizer i is seeded with Seed × RandomizerMultiplier × (i + 1) cast to
        /// int, so equal settings reproduce the same sequence. With the defaults, that is 1000 ids
        /// from one generator seeded by Seed.
        /// </summary>
        private void Prepare()
        {
            Debug.LogWarning($"TrackGeneratorConfiguration.Generate() RandomizerAmount: {RandomizerAmount}, Seed: {Seed}, ModuleRange: {ModuleRange}");
            var rands = new Random[RandomizerAmount];

            for (int i = 0; i < RandomizerAmount; i++)
            {
                rands[i] = new Random((int)(Seed * (RandomizerMultiplier * (i + 1))));
            }   

            for (int j = 0; j < GeneratedIdBufferLength; j++)
            {
                foreach (var r in rands)
                {
                    var n = r.Next(0, ModuleRange);
                    _generatedTrackIds.Enqueue(n);   
                }
            }
            Debug.Log(this);
        }
        
        /// <summary>
        /// Lists the ids still waiting in the buffer, each followed by a comma; Prepare logs this
        /// after filling the buffer.
        /// </summary>
        public override string ToString()
        {
            var _string = "generated ids: ";

            foreach (var i in _generatedTrackIds)
            {
                _string += i.ToString() + ", ";
            }
            
            return _string;
        }
    }

    /// <summary>
    /// Named, ordered sequence of tracks that list mode walks through from the start, wrapping at
    /// the end.
    /// </summary>
    [System.Serializable]
    public class TrackList
    {
        public string Name;
        public List<TrackConfiguration> Tracks;
    }
}
