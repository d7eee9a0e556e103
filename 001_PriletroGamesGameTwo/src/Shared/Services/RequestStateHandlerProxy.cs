/*
 * The handler type held by RequestState's Succeeded, Failed and Completed lists.
 */
using Tordedex.Library.Web;

namespace Priletro.Games.GameTwo.Shared.Services
{
    public delegate void RequestStateHandlerProxy(RequestState state, WebRequestEventArgs args);
}
