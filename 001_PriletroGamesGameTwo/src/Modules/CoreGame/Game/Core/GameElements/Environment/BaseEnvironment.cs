/*
 * Empty abstract base combining BaseGameElement with IEnvironment.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment
{
    public abstract class BaseEnvironment : BaseGameElement, IEnvironment
    {

    }
}
