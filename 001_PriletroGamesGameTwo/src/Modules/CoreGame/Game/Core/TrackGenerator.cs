/*
 * Builds an endless course from track pieces and keeps it going by spawning one new piece each
 * time an old one is destroyed. Each new piece after the first gets random scenery, a decoration
 * textured for the current country, and special pickups taken from a per-country queue. The fog
 * colour fades towards the scenery's. Every TrackGroupCount pieces a new country is chosen, its
 * border is attached to a piece, and a fresh pickup queue is built. Restart must run after
 * Initialize and one of the Start methods before any piece can spawn, because it creates the
 * country queue and the first pickup queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Priletro.Games.GameTwo.Modules.CoreGame.Data;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Cameras;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using UnityEngine;
using Environment = Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment.Environment;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core
{
    public class TrackGenerator
    {
        public event Action BorderCrossed;
        public event Action<TrackConfiguration> TrackEntered;
        public event Action<TrackConfiguration> TrackSpawned;
        public event Action<TrackConfiguration> TrackDestroyed;
        public event Action TutorialTracksEnded;
        private GameObject _spawnOnEveryTrackObject;

        private static TrackGenerator _instance;
        /// <summary>
        /// Lazily creates the single shared generator; all game code reaches the course through
        /// this instance.
        /// </summary>
        public static TrackGenerator GetInstance()
        {
            return _instance ?? (_instance = new TrackGenerator());
        }

        /// <summary>
        /// Resets course state and drops listeners so the next game starts clean; it expects
        /// GetInstance to have run first.
        /// </summary>
        public static void ClearInstance()
        {
            _instance.Reset();
            _instance.ClearListeners();
        }

        /// <summary>
        /// Countries in the order their borders were placed; Restart drops the first entry, so the
        /// queue holds only countries still ahead.
        /// </summary>
        public Queue<CountryData> SpawnedCountries;

        private TrackGeneratorConfiguration _configuration;
        public TrackGeneratorConfiguration Configuration
        {
            // Loaded once from Resources at "Configuration/" plus the type name, then cached; the
            // two properties below follow the same pattern.
            get
            {
                if (null == _configuration)
                {
                    var name = typeof(TrackGeneratorConfiguration).Name;
                    _configuration = Resources.Load<TrackGeneratorConfiguration>("Configuration/" + name);
                }
                return _configuration;
            }
        }

        private EnvironmentConfiguration _environmentConfiguration;
        public EnvironmentConfiguration EnvironmentConfiguration
        {
            get
            {
                if (null == _environmentConfiguration)
                {
                    var name = typeof(EnvironmentConfiguration).Name;
                    _environmentConfiguration = Resources.Load<EnvironmentConfiguration>("Configuration/" + name);
                }
                return _environmentConfiguration;
            }
        }

        private CountryConfiguration _countryConfiguration;
        public CountryConfiguration CountryConfiguration
        {
            get
            {
                if (null == _countryConfiguration)
                {
                    var name = typeof(CountryConfiguration).Name;
                    _countryConfiguration = Resources.Load<CountryConfiguration>("Configuration/" + name);
                }
                return _countryConfiguration;
            }
        }
        private int _friendsCount;

        private GameObject _container;

        private long _seed;

        /// <summary>
        /// World length of one track piece in z; used to turn a group of pieces into a border
        /// distance.
        /// </summary>
        private int _trackModuleLength = 160;

        private int _moduleRange;

        public string LastSpawnedTrackName
        {
            get
            {
                // Throws until a piece has been spawned, since the configuration is null before
                // that.
                return _lastSpawnedTrackConfiguration.TrackPrefab.name;
            }
        }

        private TrackConfiguration _lastSpawnedTrackConfiguration;
        private FollowingCamera _camera;


        private Vector3 SpawnPosition
        {
            // New pieces chain end to end: each starts where the last one ends, and the very first
            // starts at the origin.
            get { return _lastSpawnedTrackConfiguration == null ? Vector3.zero : _lastSpawnedTrackConfiguration.TrackInstance.NextSpawnPostion; }
        }

        private Vector3 RespawnPosition { get; set; }
        /// <summary>
        /// Z distance at which the next country border is crossed.
        /// </summary>
        private int BorderPosition;

        private Track RespawnTrack { get; set; }

        private int _countryCode;
        private Queue<GameObject> _specialSpawns;

        protected TrackGenerator() { }

        public void Initialize(GameObject container, FollowingCamera camera)
        {
            _container = container;
            _camera = camera;
            CountryConfiguration.Initialize();
            // The first border lies after the start piece plus one group of pieces; for example,
            // ZTiles 40 and TrackGroupCount 5 give 40 + 5 × 160 = 840.
            BorderPosition = Configuration.StartTrack.TrackPrefab.ZTiles + Configuration.TrackGroupCount * _trackModuleLength;
        }

        public void Update(Vector3 position)
        {
            // On crossing, the border moves one full group further; with the numbers above it
            // moves to 1640. Only one border is handled per call.
            if (position.z >= BorderPosition)
            {
                BorderPosition += Configuration.TrackGroupCount * _trackModuleLength;
                OnBorderCrossed();

                // A tutorial run ends at the first border crossed after its fixed track list is
                // used up.
                if (GameStats.Instance.RunType == RunTypes.Tutorial && Configuration.HasReachedTracklistEnd)
                {
                    OnTutorialEnded();
                }
            }
        }

        protected void OnBorderCrossed()
        {
            Action handler = BorderCrossed;
            if (handler != null) handler();
        }

        protected void OnTutorialEnded()
        {
            Action handler = TutorialTracksEnded;
            if (handler != null) handler();
        }

        protected void OnTrackSpawned(TrackConfiguration trackConfiguration)
        {
            Action<TrackConfiguration> handler = TrackSpawned;
            if (handler != null) handler(trackConfiguration);
        }

        protected void OnTrackDestroyed(TrackConfiguration trackConfiguration)
        {
            Action<TrackConfiguration> handler = TrackDestroyed;
            if (handler != null) handler(trackConfiguration);
        }

        public void LoadConfiguration()
        {
            var name = typeof(TrackGeneratorConfiguration).Name;
            _configuration = Resources.Load<TrackGeneratorConfiguration>("Configuration/" + name);
        }

        public void Start(long seed, int moduleRange, int friendsCount)
        {
            _seed = seed;
            _moduleRange = moduleRange;
            // The seed and module range are handed to the configuration, which chooses the pieces.
            Configuration.Initialize(_seed, _moduleRange);
            _friendsCount = friendsCount;
        }

        public void UseTrackList(int trackListId)
        {
            Configuration.UseTrackList = true;
            Configuration.TrackListId = trackListId;
        }

        public void UseRandomTracks()
        {
            Configuration.UseTrackList = false;
        }

        public void StartWithTrackList(int trackListId, int friendsCount)
        {
            Configuration.InitializeWithTrackList(trackListId);
            _friendsCount = friendsCount;

            // Tutorial runs build their course at once; other run types must call Restart
            // themselves.
            if (GameStats.Instance.RunType == RunTypes.Tutorial)
            {
                Restart();
            }
        }

        public void StartWithConfigTrackList(int friendsCount)
        {
            Configuration.InitializeWithConfigTrackList();
            _friendsCount = friendsCount;
        }

        public void Restart()
        {
            // Old pieces are removed before Reset so the new course starts again from the origin.
            ClearTracks();
            Reset();

            SpawnedCountries = new Queue<CountryData>();

            SpawnTrack(Configuration.StartTrack, true);
            // The first country's border sits on the start piece, moved 140 units back so it lies
            // behind the player.
            PrepareNextCountry(_lastSpawnedTrackConfiguration.TrackInstance, true);

            // The starting country counts as already reached, so it is removed from the queue of
            // countries ahead.
            if (SpawnedCountries.Count > 0) SpawnedCountries.Dequeue();

            // Only the start piece and one more are spawned here; every later piece comes from
            // TrackOnDestroyed.
            SpawnTrack(Configuration.GetNextTrack());
        }

        public Vector3 SpawnRespawnTrack()
        {
            // The respawn piece is created once and reused; Recycle is set so it is not destroyed
            // like a normal piece.
            if (null == RespawnTrack)
            {
                RespawnTrack = UnityEngine.Object.Instantiate(Configuration.RespawnTrack.TrackPrefab, Vector3.zero, Quaternion.identity);
                RespawnTrack.Recycle = true;
            }

            // The piece is placed so that its end meets RespawnPosition, and the returned point
            // lies two thirds along it; for example, Length 90 and RespawnPosition z 500 put the
            // piece at 410 and return z 470.
            var pos = RespawnPosition;
            pos.z -= RespawnTrack.Length;
            RespawnTrack.transform.position = pos;
            RespawnTrack.transform.SetParent(_container.transform, true);
            RespawnTrack.Initialize(_camera, Configuration.MovementSettings);
            RespawnTrack.name = "RESPAWN-Track";
            var nextPos = RespawnTrack.transform.position;
            nextPos.z += RespawnTrack.Length / 3f * 2f;

            return nextPos;
        }

        protected void SpawnTrack(TrackConfiguration trackConfig, bool startTrack = false)
        {
            var track = UnityEngine.Object.Instantiate(trackConfig.TrackPrefab, SpawnPosition, Quaternion.identity);

            // The start piece stays bare; every other piece is dressed before it is initialized.
            if (!startTrack)
            {
                SpawnEnvironment(track);
                SpawnCountryDecoration(track);
                SpawnSpecials(track);
            }

            // This subscription drives the endless loop: destroying this piece spawns the next
            // one.
            track.Destroyed += TrackOnDestroyed;

            track.transform.SetParent(_container.transform, true);
            track.Initialize(_camera, Configuration.MovementSettings);
            track.name = "Spawned-Track-" + Configuration.SpawnedTrackCount;

            // The previous configuration is disposed before it is replaced by the configuration of
            // the new piece.
            if (_lastSpawnedTrackConfiguration != null)
            {
                _lastSpawnedTrackConfiguration.Dispose();
                _lastSpawnedTrackConfiguration = null;
            }

            if (Configuration.SpawnedTrackCount % Configuration.TrackGroupCount == 0)
            {
                Debug.LogWarning(track.name + " will be Country border: " + Configuration.SpawnedTrackCount + " % " + Configuration.TrackGroupCount + " = " + Configuration.SpawnedTrackCount % Configuration.TrackGroupCount);
            }

            // The last piece of each group carries the next country's border. Because this runs
            // after SpawnSpecials and SpawnCountryDecoration, this piece still uses the old pickup
            // queue and the old country textures. For example, with TrackGroupCount 5 this fires
            // when the count modulo 5 is 4.
            if (Configuration.SpawnedTrackCount % Configuration.TrackGroupCount == Configuration.TrackGroupCount - 1 && !startTrack)
            {
                PrepareNextCountry(track);
            }

            _lastSpawnedTrackConfiguration = trackConfig.Clone(track);

            OnTrackSpawned(_lastSpawnedTrackConfiguration);
        }

        private void ClearListeners()
        {
            TutorialTracksEnded = null;
            BorderCrossed = null;
            TrackEntered = null;
            TrackSpawned = null;
            TrackDestroyed = null;
        }

        private void SpawnSpecials(Track track)
        {
            // A slot count other than SlotsPerModule is only logged; spawning continues with the
            // slots the piece has.
            if (track.SpecialSpawnSlots.Length != Configuration.SpecialSpawnConfiguration.SlotsPerModule)
            {
                Debug.LogError(string.Format("TrackModule {0} has not equal than {1} SpecialSlots", track.name,
                    Configuration.SpecialSpawnConfiguration.SlotsPerModule));
            }

            foreach (var spawnSlot in track.SpecialSpawnSlots)
            {
                // An empty slot is skipped without taking anything from the queue.
                if (spawnSlot == null)
                {
                    Debug.LogError("SpecialSlot is empty.");
                    continue;
                }

                // Each slot takes the next queued entry. A null entry becomes the SpecialReplacer
                // if one is set, and when the queue is empty the slot stays bare. The queue is
                // built by PrepareNextCountry, which must have run first.
                if (_specialSpawns.Count > 0)
                {
                    var specialPrefab = _specialSpawns.Dequeue();
                    if (specialPrefab != null)
                    {
                        var go = UnityEngine.Object.Instantiate(specialPrefab, spawnSlot.transform.position, Quaternion.identity);
                        go.transform.parent = spawnSlot.transform;
                    }
                    else if(Configuration.SpecialSpawnConfiguration.SpecialReplacer != null)
                    {
                        var go = UnityEngine.Object.Instantiate(Configuration.SpecialSpawnConfiguration.SpecialReplacer, spawnSlot.transform.position, Quaternion.identity);
                        go.transform.parent = spawnSlot.transform;
                    }
                }
                
                // The slot's placeholder is hidden after it has been filled, unless
                // ShowPlaceholder is set.
                if (!Configuration.SpecialSpawnConfiguration.ShowPlaceholder)
                {
                    spawnSlot.Deactivate();
                }
            }
        }

        private void SpawnCountryDecoration(Track track)
        {
            // The decoration takes the current country's ball and border textures, so every piece
            // in a group shows the same country.
            var deco = EnvironmentConfiguration.GetNewRandomCountryDecoration();
            var ballTex = CountryConfiguration.GetBallTexture(_countryCode);
            var borderTex = CountryConfiguration.GetCountryBorderTexture(_countryCode);

            foreach (var countryDecoration in deco.CountryDecorations)
            {
                countryDecoration.SetTextures(ballTex, borderTex);
            }

            deco.transform.parent = track.transform;
            deco.transform.position = track.transform.position;
        }

        private void SpawnEnvironment(Track track)
        {
            var env = EnvironmentConfiguration.GetNewRandomEnvironment();
            env.transform.parent = track.transform;
            env.transform.position = track.transform.position;

            // The fade coroutine runs on the piece, so Unity stops it if that piece is destroyed
            // before the fade ends.
            if (RenderSettings.fogColor != env.FogColor)
            {
                track.StartCoroutine(ChangeFogColor(env.FogColor));
            }
        }

        private void PrepareNextCountry(Track currentTrack, bool isStartTrack = false)
        {
            // The pickup queue is sized for one group of pieces and takes the friends count into
            // account.
            _specialSpawns = Configuration.SpecialSpawnConfiguration.GetNewSpecialSpawnQueue(Configuration.TrackGroupCount, _friendsCount);

            _countryCode = CountryConfiguration.GetRandomCountryCode();
            SpawnedCountries.Enqueue(CountryConfiguration.GetCountryData(_countryCode));
            // The border is parented to the given piece, so it moves and is destroyed together
            // with that piece.
            var instance = UnityEngine.Object.Instantiate(EnvironmentConfiguration.CountryBorderPrefab, currentTrack.transform.position, Quaternion.identity);
            instance.transform.parent = currentTrack.transform;
            if(isStartTrack) instance.transform.localPosition = new Vector3(0,0,-140);
            instance.SetTextures(CountryConfiguration.GetBallTexture(_countryCode), CountryConfiguration.GetCountryBorderTexture(_countryCode));
        }

        private void TestSpecialSpawns()
        {
            // Builds a pickup queue the same way as PrepareNextCountry and only logs its entries,
            // with null entries shown as "null"; the generator's state stays as it was.
            var queue = Configuration.SpecialSpawnConfiguration.GetNewSpecialSpawnQueue(Configuration.TrackGroupCount, _friendsCount);

            var s = string.Empty;
            foreach (var genericObj in queue)
            {
                if (genericObj == null)
                {
                    s += "null , ";
                    continue;
                }

                s += genericObj.name + " , ";
            }
            Debug.Log(s);
        }

        private void Reset()
        {
            RespawnPosition = Vector3.zero;
            _lastSpawnedTrackConfiguration = null;
            Configuration.Reset();
            // Uses the same formula as Initialize.
            BorderPosition = Configuration.StartTrack.TrackPrefab.ZTiles + Configuration.TrackGroupCount * _trackModuleLength;
        }


        private void ClearTracks()
        {
            var tracks = _container.GetComponentsInChildren<Track>();
            foreach (var track in tracks)
            {
                // Unsubscribing first stops each destroyed piece from spawning a replacement.
                track.Destroyed -= TrackOnDestroyed;
                UnityEngine.Object.Destroy(track.gameObject);
            }
        }

        private void TrackOnDestroyed(object sender, EventArgs eventArgs)
        {
            var currentTrack = sender as Track;
            currentTrack.Destroyed -= TrackOnDestroyed;

            // Listeners receive the configuration of the most recently spawned piece.
            OnTrackDestroyed(_lastSpawnedTrackConfiguration);

            // One piece is spawned for each one destroyed, so the number of live pieces stays the
            // same.
            SpawnTrack(Configuration.GetNextTrack());
            // After a failure the player is put back where the destroyed piece ended.
            RespawnPosition = currentTrack.NextSpawnPostion;
        }

        IEnumerator ChangeFogColor(Color color)
        {
            var time = 0f;
            var oldCOlor = RenderSettings.fogColor;

            // Time grows by half of deltaTime each frame, so the fade takes about two seconds; at
            // 60 fps each step is about 0.0083, which is roughly 120 frames. The last colour set
            // is the one at the last time value of 1 or below, so the fog can stop just short of
            // the target colour.
            while (time <= 1)
            {
                RenderSettings.fogColor = Color.LerpUnclamped(oldCOlor, color, time);
                time += .5f * Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
