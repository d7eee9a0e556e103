/*
 * Requests the welcome data from the backend and completes through the base request handling.
 * Execute registers the command as the listener of the LoadWelcome request, and Succeeded passes
 * the answer straight to the base class. Failures go to the base Failed, because this class does
 * not override it.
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
    public class WelcomeServiceCommand : AbstractServiceRequestCommand
    {
        public WelcomeServiceCommand(MainContext context)
            : base(context)
        {
        }

        public WelcomeServiceCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        private BackendProxy BackendProxy
        {
            get { return Context.GetProxy<BackendProxy>(); }
        }

        public override ICommand<MainContext, MainContextIdentifier, Shared.Base.BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            Debug.Log("WelcomeServiceCommand.Initialize()");

            return this;
        }

        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            Debug.Log("WelcomeServiceCommand.Execute()");

            // AddRequestStateListener(this) is what routes this request's result into Succeeded
            // here.
            BackendProxy.LoadWelcome().AddRequestStateListener(this);
        }

        public override void Succeeded(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            base.Succeeded(requeststate, eventArgs);
        }
    }
}
