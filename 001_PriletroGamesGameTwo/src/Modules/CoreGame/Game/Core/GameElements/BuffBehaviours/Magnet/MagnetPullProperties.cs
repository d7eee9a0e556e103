/*
 * Inspector settings for the magnet pull: the tween ease, the element types that can be pulled,
 * the end scale factor and the tween duration.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.BuffBehaviours.Magnet
{
    [Serializable]
    public class MagnetPullProperties
    {
        public Ease EaseType;
        public GameElementTypes[] AffectedElements;
        public float ScaleFactor = 0.5f;
        public float Duration = 0.5f;
    }
}
