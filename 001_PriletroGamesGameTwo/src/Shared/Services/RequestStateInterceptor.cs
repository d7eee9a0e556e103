/*
 * A listener that ignores every request event except success, which it forwards to
 * SucceededHandler. RequestState calls it on the main thread, after that state's own Succeeded
 * handlers.
 */
using Tordedex.Library.Web;

namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// A request listener that hands the request's success to a handler set by the caller.
    /// </summary>
    public class RequestStateInterceptor : IRequestStateListener
    {
        /// <summary>
        /// It is read at each success, so it may be set or replaced after the listener is added.
        /// </summary>
        public RequestStateHandlerProxy SucceededHandler { get; set; }

        public void StatusChanged(RequestState requestState, WebRequestEventArgs eventArgs)
        {
        }

        public void Completed(RequestState requestState, WebRequestEventArgs eventArgs)
        {
        }

        public void Aborted(RequestState requestState, WebRequestEventArgs eventArgs)
        {
        }

        public void Failed(RequestState requestState, WebRequestEventArgs eventArgs)
        {
        }

        public void Succeeded(RequestState requestState, WebRequestEventArgs eventArgs)
        {
            // When it is left null, successes are dropped without error.
            if (SucceededHandler != null)
            {
                SucceededHandler(requestState, eventArgs);
            }
        }
    }
}
