/*
 * Serializable bundle of run settings: nested ball, camera, time-scale, control-pad and life-loss
 * objects, two AnimationSettings for game and tutorial ends, a UseTrackList flag and two
 * start-delay floats.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    [Serializable]
    public class GameSettings
    {
        public bool UseTrackList;
        public BallSettings Ball;
        public CameraSettings Camera;
        public TimeScaleSettings TimeScaleSettings;
        public ControlPadSettings ControlPadSettings;
        public float GameStartDelay;
        public float GameStartDelayTickInterval;
        public AnimationSettings GameEndAnimation;
        public AnimationSettings TutorialEndAnimation;
        public LiveLossSettings LiveLossSettings;
    }
}
