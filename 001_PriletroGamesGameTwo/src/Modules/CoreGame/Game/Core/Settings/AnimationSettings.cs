/*
 * Serializable Duration, Delay and Ease values, reused by GameSettings and LiveLossSettings for
 * animations.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings
{
    [Serializable]
    public class AnimationSettings
    {
        public float Duration;
        public float Delay;
        public Ease EaseType;
    }
}
