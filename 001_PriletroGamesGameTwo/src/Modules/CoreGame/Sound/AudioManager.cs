/*
 * AudioManager plays the game music and sound effects in response to context notifications. Awake
 * registers the component as the static instance and stores the music's configured volume. Start
 * binds to the main context, builds lookup maps from the two inspector arrays and applies the
 * account's audio setting. Notification handlers turn note types or collected element types into
 * configured AudioSource entries and pass them to the private Play overload. That overload may
 * raise the pitch from the coin combo count, then applies the entry's multiplay rule, with
 * one-shot sounds throttled by a timestamp map keyed on clip name.
 */
using System;
using System.Collections.Generic;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Extensions;
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.Lobby.Data;
using Priletro.Games.GameTwo.Modules.Lobby.Proxies;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Sound
{
    public class AudioManager : BaseComponent
    {
        /// <summary>
        /// AudioManager is a singleton and persitant game object. 
        /// Gettings an instance of the component might be via "AudioManager.Instance"
        /// </summary>

        private static AudioManager instance;
        /// <summary>
        /// Music volume read from GameMusic in Awake; UpdateAudioSettings and GameRetry restore the
        /// music to this value, and setting GameMusic.volume to zero never overwrites it.
        /// </summary>
        private float gameMusicVolume;


        /// <summary>
        /// How the private Play overload handles a trigger: OneShot layers the clip through the
        /// throttle, Restart stops and replays from the start, and Ignore plays only if the source
        /// is silent.
        /// </summary>
        public enum MultiplaySoundType
        {
            OneShot,
            Restart,
            Ignore,
        }

        /// <summary>
        /// These values are only used as keys of audioEventNoteTypeMap, which turns them into
        /// NoteTypes, so their numbers are never compared with NoteTypes directly.
        /// </summary>
        public enum AudioGameEventType
        {
            LiveLost,
            BorderCrossed,
            GameEnd,
            GeneralUiButtonClicked = 100,
            GameEndUiTickerStart,
            GameEndUiResultShown,
        }

        /// <summary>
        /// StairwayPitching picks between the two combo pitch methods; StairSize and StepsBack are
        /// read only by the stairway method, and MaxPitch caps both.
        /// </summary>
        [Serializable]
        public class PitchConfiguration
        {
            public bool StairwayPitching;
            public float MaxPitch = 3;
            public float PitchSteps = 0.1f;
            public int StairSize = 7;
            public int StepsBack = 2;
        }

        /// <summary>
        /// Keyed by CollectableType in collectablesSoundFx; EnablePitchUp becomes the canPitchUp
        /// argument of the private Play overload.
        /// </summary>
        [Serializable]
        public class CollectableSound : BaseSoundEffect
        {
            public GameElementTypes CollectableType;
            public bool EnablePitchUp;
        }

        [Serializable]
        public class SoundEffect : BaseSoundEffect
        {
            public AudioGameEventType GameEventType;
        }

        [Serializable]
        public class BaseSoundEffect
        {
            public AudioSource AudioSource;
            public MultiplaySoundType MultiplayType;
        }
   
        /// <summary>
        /// Minimum time between two same sounds, in seconds
        /// </summary>

        public float minTimeDeltaPerSound = 0.1f;

        public PitchConfiguration PitchSettings;


        /// <summary>
        /// The audio sources for the music
        /// </summary>
        public AudioSource GameMusic;

        /// <summary>
        /// List of sounds per element
        /// </summary>
        public CollectableSound[] CollectableSoundConfig;

        /// <summary>
        /// List of sounds relevant for game events
        /// </summary>
        public SoundEffect[] GameEventSoundConfig;

        /// <summary>
        /// A map for the game specific sounds by type
        /// </summary>
        private Dictionary<GameElementTypes, CollectableSound> collectablesSoundFx =
            new Dictionary<GameElementTypes, CollectableSound>();

        /// <summary>
        /// A map for the game specific sounds by type
        /// </summary>
        private Dictionary<NoteTypes, SoundEffect> gameEventSoundFx =
            new Dictionary<NoteTypes, SoundEffect>();
         

        /// <summary>
        /// Any GameEventSoundConfig entry whose event type has no key here is logged and left out
        /// of gameEventSoundFx.
        /// </summary>
        private Dictionary<AudioGameEventType, NoteTypes> audioEventNoteTypeMap = new Dictionary<AudioGameEventType, NoteTypes>()
        {
            {AudioGameEventType.GameEnd, NoteTypes.GameEnd},
            {AudioGameEventType.LiveLost, NoteTypes.LiveLost},
            {AudioGameEventType.BorderCrossed, NoteTypes.BorderCrossed},
            {AudioGameEventType.GeneralUiButtonClicked, NoteTypes.ButtonClicked},
            {AudioGameEventType.GameEndUiResultShown, NoteTypes.FinalScoreShown},
            {AudioGameEventType.GameEndUiTickerStart, NoteTypes.TickerElementStart},
        };

        
        /// <summary>
        /// Keyed by clip name rather than by source, so two sources with the same clip name share
        /// one throttle window.
        /// </summary>
        private Dictionary<string, float> soundStartTimeMap = new Dictionary<string, float>();
        /// <summary>
        /// Kept between calls and used only by the stairway method, which resets it to 1 whenever
        /// the combo count is zero.
        /// </summary>
        private float currentComboPitch = 1f;

        /// <summary>
        /// Null when the context has no LobbyProxy; Start checks for this, but GameRetry reads
        /// AudioType without a check.
        /// </summary>
        SettingsViewModel AccountSettings
        {
            get { return Context.GetProxy<LobbyProxy>()?.SettingsModel; }
        }

        public static AudioManager Instance
        {
            get { return instance; }
        }

        // Awake gets called before Start() in any scene
        protected override void Awake()
        {
            base.Awake();
            // Set on every Awake, so the component that wakes last becomes the instance.
            instance = this;

            // Captured here, before Start can apply a setting that zeroes the music volume.
            gameMusicVolume = GameMusic.volume;

        }

        // Use this for initialization
        void Start()
        {
            // Set the main context and interests
            Initialize(MainComponent.GetInstance().Context);

            // Play and Stop return without sound when a key is missing from these maps, so
            // configured sounds stay silent until this runs.
            BuildSoundMaps();

            if (AccountSettings != null)
            {
                UpdateAudioSettings(AccountSettings.AudioType);
            }

        }
        void InitializeInstance()
        {

        }


        void BuildSoundMaps()
        {
            BuildSoundFxMap();
            BuildCollectiblesFxMap();
        }

        /// <summary>
        /// Plays a game event sound by note type; these sounds are never pitched, although an
        /// earlier pitch set on the same source stays in place.
        /// </summary>
        public void Play(NoteTypes noteTypes)
        {
            if (!gameEventSoundFx.ContainsKey(noteTypes))
            {
                return;
            }
            var soundConfig = gameEventSoundFx[noteTypes];
            Play(soundConfig.AudioSource, soundConfig.MultiplayType, false);
        }

        /// <summary>
        /// When two entries map to the same note type, the first one is kept and each later one is
        /// logged.
        /// </summary>
        void BuildSoundFxMap()
        {
            foreach (var soundFxConfig in GameEventSoundConfig)
            {
                if (!audioEventNoteTypeMap.ContainsKey(soundFxConfig.GameEventType))
                {
                    Debug.LogError("No entry found for " + soundFxConfig.GameEventType);
                    continue;
                }
                else
                {
                    var noteType = audioEventNoteTypeMap[soundFxConfig.GameEventType];
                    if (gameEventSoundFx.ContainsKey(noteType))
                    {
                        Debug.LogError("Duplicate key " + noteType);
                        continue;
                    }
                    gameEventSoundFx.Add(noteType, soundFxConfig);
                }
               
            }

        }

        void BuildCollectiblesFxMap()
        {
            foreach (var entry in CollectableSoundConfig)
            {
                if (collectablesSoundFx.ContainsKey(entry.CollectableType))
                {
                    Debug.LogError("Duplicate key " + entry.CollectableType);
                    continue;
                }
                collectablesSoundFx.Add(entry.CollectableType, entry);
            }
        }

        /// <summary>
        /// None mutes everything through the global listener and leaves the music source's volume
        /// alone; Sounds mutes only the music source. Any other value changes nothing.
        /// </summary>
        void UpdateAudioSettings(AudioSettingsType audioType)
        {
            switch (audioType)
            {
                case AudioSettingsType.All:
                    GameMusic.volume = gameMusicVolume;
                    AudioListener.volume = 1;
                    break;
                case AudioSettingsType.None:
                    AudioListener.volume = 0;
                    break;
                case AudioSettingsType.Sounds:
                    GameMusic.volume = 0;
                    AudioListener.volume = 1;
                    break;

            }
        }

        [DelegateInterest(NoteTypes.AudioSettingsChanged)]
        void AudioSettingsChanged(DelegateNotification note)
        {
            // The payload is unboxed as an int before the cast to the enum, so it must be a boxed
            // int.
            UpdateAudioSettings((AudioSettingsType) (int) note.Data);
        }

        

        /// <summary>
        /// Listen to collect game events such as coins and bombs
        /// </summary>
        [DelegateInterest(NoteTypes.ElementCollected)]
        void ElementCollected(DelegateNotification note)
        {
            // Same unboxing rule as the settings handler; element types without a configured sound
            // are ignored.
            var element = (GameElementTypes) (int) note.Data;
            if (!collectablesSoundFx.ContainsKey(element))
            {
                return;
            }

            var soundConfig = collectablesSoundFx[element];
            Play(soundConfig.AudioSource, soundConfig.MultiplayType, soundConfig.EnablePitchUp);
        }

        [DelegateInterest(NoteTypes.FinalScoreShown)]
        [DelegateInterest(NoteTypes.BorderCrossed)]
        [DelegateInterest(NoteTypes.TickerElementStart)]
        void PlayGameEventSound(DelegateNotification note)
        {
            // Plays the sound mapped to the notification's own type, so each of the three
            // interests makes a sound only if it has an entry in gameEventSoundFx.
            Play((NoteTypes)(int)note.NoteType);
        }

        [DelegateInterest(NoteTypes.TickerElementEnd)]
        void StopGameEventSound(DelegateNotification note)
        {
            // The end of a ticker element stops the looping or restarted source that was started
            // by TickerElementStart.
            Stop(NoteTypes.TickerElementStart);
        }

        [DelegateInterest(NoteTypes.LiveLost)]
        void LiveLost(DelegateNotification note)
        {
            // Payload is the number of lives left; at zero or below, the life-lost sound plays,
            // the music fade is started and the game-end sound follows.
            var livesLeft = (int) note.Data;
            if (livesLeft > 0)
            {
                Play(NoteTypes.LiveLost);
                
            }
            else
            {
                //Game over
                Play(NoteTypes.LiveLost);
                GameMusic.Fade(1, 0, false);
                Play(NoteTypes.GameEnd);
            }
        }
        [DelegateInterest(NoteTypes.GameRetry)]
        void GameRetry(DelegateNotification note)
        {
            // The music fades back to the stored volume unless only sounds are enabled; the
            // game-end sound is then stopped.
            if (AccountSettings.AudioType != AudioSettingsType.Sounds)
            {
                GameMusic.Fade(0.5f, gameMusicVolume, false);
            }
            Stop(NoteTypes.GameEnd);
        }



        /// <summary>
        /// If called once per combo increment with StairSize 7, PitchSteps 0.1 and StepsBack 2,
        /// counts 1 to 6 raise the pitch to about 1.6, count 7 drops it to about 1.4 and count 8
        /// raises it to about 1.5. The result is clamped to the range from 1 to MaxPitch.
        /// </summary>
        void ApplyComboPitchStairway(AudioSource soundSorce)
        {
            if (GameStats.Instance.Score.CoinCombo.ComboCount == 0)
            {
                currentComboPitch = 1;
                soundSorce.pitch = currentComboPitch;
                return;
            }

            if (GameStats.Instance.Score.CoinCombo.ComboCount%PitchSettings.StairSize == 0)
            {
                currentComboPitch -= PitchSettings.PitchSteps*PitchSettings.StepsBack;
            }
            else
            {
                currentComboPitch += PitchSettings.PitchSteps;
            }

            currentComboPitch = Mathf.Clamp(currentComboPitch, 1, PitchSettings.MaxPitch);
            soundSorce.pitch = currentComboPitch;
        }

        void ApplyComboPitch(AudioSource soundSorce)
        {
            // Linear pitch: a combo of 5 with step 0.1 gives 1.5, and a combo of 25 gives 3.5,
            // which is clamped to a MaxPitch of 3.
            var value = 1.0f + GameStats.Instance.Score.CoinCombo.ComboCount*PitchSettings.PitchSteps;
            soundSorce.pitch = Mathf.Clamp(value, 1, PitchSettings.MaxPitch);
        }



        /// <summary>
        /// Only game event sounds can be stopped; stopping the source also cuts off any one-shots
        /// still playing on it.
        /// </summary>
        void Stop(NoteTypes noteTypes)
        {
            if (!gameEventSoundFx.ContainsKey(noteTypes))
            {
                return;
            }
            var soundConfig = gameEventSoundFx[noteTypes];
            soundConfig.AudioSource.Stop();
        }

 


        /// <summary>
        /// The pitch is set on the shared source and stays there, so later plays of that source
        /// keep it until it is changed again.
        /// </summary>
        void Play(AudioSource source, MultiplaySoundType multiplayType, bool canPitchUp)
        {
            if (canPitchUp)
            {
                if (PitchSettings.StairwayPitching)
                    ApplyComboPitchStairway(source);
                else
                {
                    ApplyComboPitch(source);
                }
            }
            switch (multiplayType)
            {
                case MultiplaySoundType.OneShot:
                    PlayOneShot(source);
                    break;
                case MultiplaySoundType.Restart:
                    Restart(source);
                    break;
                case MultiplaySoundType.Ignore:
                    // Ignore drops the trigger while the source is still playing.
                    if (!source.isPlaying)
                    {
                        source.Play();
                    }
                    break;
            }
        }

        /// <summary>
        /// Stopping first makes the clip replay from the start instead of continuing.
        /// </summary>
        void Restart(AudioSource source)
        {
            if (source.isPlaying)
            {
                source.Stop();
            }
            source.Play();
        }


        void PlayOneShot(AudioSource source)
        {
            // Unscaled time keeps the throttle working when Time.timeScale is changed or zero.
            if (CanPlayOneShot(source.clip.name, Time.unscaledTime))
            {
                // The timestamp is updated only when the clip actually plays, so blocked attempts
                // do not extend the window.
                soundStartTimeMap[source.clip.name] = Time.unscaledTime;
                source.PlayOneShot(source.clip);               
            }

        }

        /// <summary>
        /// With minTimeDeltaPerSound 0.1 and a previous start at 2.00, a call at 2.05 returns false
        /// and a call at 2.10 returns true, because the comparison is greater-or-equal.
        /// </summary>
        bool CanPlayOneShot(string audioName, float time)
        {
            if (!soundStartTimeMap.ContainsKey(audioName))
            {
                return true;
            }
            var previousTime = soundStartTimeMap[audioName];

            if (time - previousTime >= minTimeDeltaPerSound)
            {
                return true;
            }
            return false;
        }


    }
}
