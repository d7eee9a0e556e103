/*
 * Logs the player in through the backend and, whenever the returned token is about to expire,
 * requests a refresh before reporting success. The command listens to both the login request and
 * the refresh request, so Succeeded runs once for each finished request.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Commands;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Services;
using UnityEngine;
using Tordedex.Library.Web;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands.Logon
{
    public class OAuthLogonServiceCommand : AbstractServiceRequestCommand
    {
        public OAuthLogonServiceCommand(MainContext context)
            : base(context)
        {
        }

        public OAuthLogonServiceCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        protected BackendProxy BackendProxy
        {
            get { return Context.GetProxy<BackendProxy>(); }
        }

        public override ICommand<MainContext, MainContextIdentifier, Shared.Base.BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            Debug.Log("OAuthLogonServiceCommand.Initialize()");

            return this;
        }

        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            Debug.Log("OAuthLogonServiceCommand.Execute()");

            BackendProxy.Login().AddRequestStateListener(this);
        }

        public override void Succeeded(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            // A refresh result comes back into this same method and is checked again. Completion
            // through base.Succeeded therefore happens only once the token held by the proxy no
            // longer expires soon.
            if (BackendProxy.OAuthTokenDataModel.WillExpireSoon)
            {
                BackendProxy.LoginRefresh().AddRequestStateListener(this);
            }
            else
            {
                base.Succeeded(requeststate, eventArgs);
            }
        }

        public override void Failed(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            // Logs the message and completes, so the logon goes on without a token.
            Debug.LogError(this + ".Failed() message: " + requeststate.Response.Message);
            OnExecuted();
        }
    }
}
