/*
 * A parameterless callback type for a tween that has finished.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.AnimationTween
{
    public delegate void TweenFinishedHandler();
}
