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

            return start + (end - start) * Evaluate(t, ease);
        }

        /// <summary>
        /// The eased progress for the linear progress t in [0, 1].
        /// </summary>
        private static float Evaluate(float t, Ease ease)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
                default:
                    return t;
            }
        }
    }
}
