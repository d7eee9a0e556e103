using Tordedex.Library.Web;

namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// Hears every event of a request it was added to with RequestState.AddRequestStateListener.
    /// </summary>
    public interface IRequestStateListener
    {
        void StatusChanged(RequestState requestState, WebRequestEventArgs eventArgs);
        void Completed(RequestState requestState, WebRequestEventArgs eventArgs);
        void Aborted(RequestState requestState, WebRequestEventArgs eventArgs);
        void Failed(RequestState requestState, WebRequestEventArgs eventArgs);
        void Succeeded(RequestState requestState, WebRequestEventArgs eventArgs);
    }
}
