/*
 * Checks whether the backend can be reached by pinging it, with the command as the ping's
 * listener. A failed ping sets the proxy's IsOffline flag to true before the base failure handling
 * runs. Success is left to the base class, and the flag is not reset here.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Commands;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Services;
using UnityEngine;
using Tordedex.Library.Web;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands
{
    public class OnlineStatusCommand : AbstractServiceRequestCommand
    {
        public OnlineStatusCommand(MainContext context)
            : base(context)
        {
        }

        public OnlineStatusCommand(MainContext context, string name)
            : base(context, name)
        {
        }

        public override ICommand<MainContext, MainContextIdentifier, Shared.Base.BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;

            base.Initialize(initSettings);

            Debug.Log("OnlineStatusCommand.Initialize()");

            return this;
        }

        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            // The logged status is the flag's value before this ping, not the ping's result.
            Debug.Log("OnlineStatusCommand.Execute() status: " + Context.GetProxy<BackendProxy>().IsOffline);

            Context.GetProxy<BackendProxy>().Ping(this);
        }

        public override void Failed(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            // The flag is set first, so whatever base.Failed triggers already sees the backend as
            // offline.
            Context.GetProxy<BackendProxy>().IsOffline = true;

            base.Failed(requeststate, eventArgs);
        }
    }
}
