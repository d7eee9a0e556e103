/*
 * Game-level base for view models, adding nothing to AbstractViewModel.
 */
using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseViewModel : AbstractViewModel
    {
        protected BaseViewModel()
        {
        }
    }
}
