/*
 * Interface with no members, so any class can implement it.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment
{
    public interface IEnvironment
    {

    }
}
