/*
 * Enum with no named members, so its only default value is 0.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    public enum TrackTypes
    {
    }
}
