using System;

namespace Priletro.Games.GameTwo.Shared.Utils.AnimationTween
{
    public static class TweenEquations
    {
        /// <summary>
        /// The value between start and end after elapsed of duration seconds, along the ease
        /// curve: start at 0, end from duration on.
        /// </summary>
        public static float ChangeFloat(float elapsed, float start, float end, float duration, Ease ease)
        {
            float t = duration > 0f ? Math.Min(Math.Max(elapsed / duration, 0f), 1f) : 1f;

            return start + (end - start) * t;
        }
    }
}
