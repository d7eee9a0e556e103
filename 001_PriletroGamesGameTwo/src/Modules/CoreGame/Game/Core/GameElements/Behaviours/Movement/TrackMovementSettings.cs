/*
 * Serializable pair of minimum and maximum offsets, held by TrackGeneratorConfiguration as
 * MovementSettings.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement
{
    [System.Serializable]
    public class TrackMovementSettings
    {
        public float MinimumOffset;
        public float MaximumOffset;
    }
}
