/*
 * One web request and what should happen when it ends. Succeeded, Failed and Completed add
 * handlers, AddRequestStateListener adds a listener that hears every event; all of them return
 * the state, so a request is set up and sent in one chain, and handlers may still be added after
 * Send. The request's events come on a worker thread: they are handed to the Main context's
 * Synchronize, so the handlers and listeners run on the main thread. A request sent with the
 * bearer token first sends RefreshLoginTokenCommand, which refreshes a token that will expire soon;
 * one made while a refresh is under way (the shared credentials are Basic until it answers) goes
 * out with the current token, which is still valid within the margin.
 */
using System;
using System.Collections.Generic;
using Tordedex.Library.Web;

namespace Priletro.Games.GameTwo.Shared.Services
{
    public class RequestState
    {
        private readonly List<RequestStateHandlerProxy> _succeededHandlers = new List<RequestStateHandlerProxy>();
        private readonly List<RequestStateHandlerProxy> _failedHandlers = new List<RequestStateHandlerProxy>();
        private readonly List<RequestStateHandlerProxy> _completedHandlers = new List<RequestStateHandlerProxy>();
        private readonly List<IRequestStateListener> _listeners = new List<IRequestStateListener>();

        /// <summary>
        /// Raised by Send once the request is on its way.
        /// </summary>
        public event Action<RequestState> AfterSend;

        public RequestState(WebRequest request, string requestId)
        {
            Request = request;
            RequestId = requestId;

            Request.StatusChanged += (sender, args) => Synchronize(() => Notify(null, args, (listener, state, e) => listener.StatusChanged(state, e)));
            Request.Completed += (sender, args) => Synchronize(() => Notify(_completedHandlers, args, (listener, state, e) => listener.Completed(state, e)));
            Request.Succeeded += (sender, args) => Synchronize(() => Notify(_succeededHandlers, args, (listener, state, e) => listener.Succeeded(state, e)));
            Request.Failed += (sender, args) => Synchronize(() => Notify(_failedHandlers, args, (listener, state, e) => listener.Failed(state, e)));
            Request.Aborted += (sender, args) => Synchronize(() => Notify(null, args, (listener, state, e) => listener.Aborted(state, e)));
        }

        public WebRequest Request { get; private set; }

        public WebResponse Response
        {
            get { return Request.Response; }
        }

        public string RequestId { get; private set; }

        public RequestState Send()
        {
            var authorization = Request.Headers["Authorization"] ?? "";
            var context = MainContext.GetInstance(MainContextIdentifier.Main);
            if (authorization.StartsWith("Bearer"))
                context.Notify(new Notifications.CommandNotification(this, NoteTypes.RefreshLoginTokenCommand));
            else if (RequestId != "Token" && authorization.StartsWith("Basic"))
                Request.Headers["Authorization"] = "Bearer " + context.GetProxy<Proxies.BackendProxy>().OAuthTokenDataModel.AccessToken;

            Request.Send();

            var handler = AfterSend;
            if (handler != null)
            {
                handler(this);
            }

            return this;
        }

        public RequestState Succeeded(RequestStateHandlerProxy handler)
        {
            return Add(_succeededHandlers, handler);
        }

        public RequestState Failed(RequestStateHandlerProxy handler)
        {
            return Add(_failedHandlers, handler);
        }

        public RequestState Completed(RequestStateHandlerProxy handler)
        {
            return Add(_completedHandlers, handler);
        }

        /// <summary>
        /// A null listener is ignored.
        /// </summary>
        public RequestState AddRequestStateListener(IRequestStateListener listener)
        {
            if (listener != null)
            {
                lock (_listeners)
                    _listeners.Add(listener);
            }

            return this;
        }

        /// <summary>
        /// Tells whether handlers were added with the given method, e.g. HasListeners(state.Failed).
        /// </summary>
        public bool HasListeners(Func<RequestStateHandlerProxy, RequestState> addHandler)
        {
            var handlers = addHandler.Method.Name == "Succeeded" ? _succeededHandlers
                : addHandler.Method.Name == "Failed" ? _failedHandlers
                : _completedHandlers;

            lock (handlers)
                return handlers.Count > 0;
        }

        private RequestState Add(List<RequestStateHandlerProxy> handlers, RequestStateHandlerProxy handler)
        {
            lock (handlers)
                handlers.Add(handler);

            return this;
        }

        private void Notify(List<RequestStateHandlerProxy> handlers, WebRequestEventArgs args, Action<IRequestStateListener, RequestState, WebRequestEventArgs> callListener)
        {
            if (handlers != null)
            {
                RequestStateHandlerProxy[] handlerArray;
                lock (handlers)
                    handlerArray = handlers.ToArray();

                foreach (var handler in handlerArray)
                {
                    if (handler != null)
                    {
                        handler(this, args);
                    }
                }
            }

            IRequestStateListener[] listeners;
            lock (_listeners)
                listeners = _listeners.ToArray();

            foreach (var listener in listeners)
            {
                callListener(listener, this, args);
            }
        }

        private static void Synchronize(Action action)
        {
            MainContext.GetInstance(MainContextIdentifier.Main).Synchronize(action);
        }
    }
}
