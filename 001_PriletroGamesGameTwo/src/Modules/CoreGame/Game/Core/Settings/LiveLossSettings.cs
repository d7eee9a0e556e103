/*
 * Serializable pair used as GameSettings.LiveLossSettings: a camera AnimationSettings and a
 * PauseDuration float.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    [Serializable]
    public class LiveLossSettings
    {
        public AnimationSettings CameraAnimation;
        public float PauseDuration;
    }
}
