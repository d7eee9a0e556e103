/*
 * Three jump phases; a new JumpState variable starts as Grounded.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController
{
    public enum JumpState
    {
        Grounded,
        TakeOff,
        Jumping
    }
}
