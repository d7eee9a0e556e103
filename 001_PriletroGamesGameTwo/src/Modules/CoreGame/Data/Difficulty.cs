/*
 * Three difficulty levels in order; Easy is the default, value 0.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    public enum Difficulty
    {
        Easy,
        Normal,
        Hard
    }
}
