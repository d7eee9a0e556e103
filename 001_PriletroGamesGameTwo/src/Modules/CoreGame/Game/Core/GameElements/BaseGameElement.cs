/*
 * Base for game elements: Initialize stores the context and marks the element initialized only on
 * the first call, and later calls return at once.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements
{
    public abstract class BaseGameElement : BaseComponent
    {
        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
                return;

            IsInitialized = true;
            Context = context;
        }
    }
}
