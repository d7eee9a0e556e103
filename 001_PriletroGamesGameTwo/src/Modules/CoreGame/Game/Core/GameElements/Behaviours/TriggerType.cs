/*
 * Three trigger kinds; Hide is the default, with value 0.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours
{
    public enum TriggerType
    {
        Hide,
        Show,
        SetMovementSpeed
    }
}
