/*
 * Asks the backend for the player's optional social-network link and reports completion when the
 * link is found. A 404 or 412 answer is treated as "no link": the stored Facebook profile is
 * marked as not logged in and the command still completes, so a missing link does not stop
 * startup. Any other failure completes through the base failure handling. With no game url from
 * the register it completes without asking.
 */
using System.Net;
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
    public class FacebookConnectServiceCommand : AbstractServiceRequestCommand
    {
        public FacebookConnectServiceCommand(MainContext context)
            : base(context)
        {
        }

        public FacebookConnectServiceCommand(MainContext context, string name)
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

            Debug.Log("FacebookConnectServiceCommand.Initialize()");

            return this;
        }

        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData)) return;

            Debug.Log("FacebookConnectServiceCommand.Execute()");

            // Without a game url from the register there is no link to ask for.
            if (BackendProxy.GamesDataModel.Url == null)
            {
                OnExecuted();
                return;
            }

            // The command itself is passed as the request's listener, so the backend's answer
            // arrives in Succeeded or Failed below.
            BackendProxy.LoadFacebookConnect(this);
        }

        public override void Succeeded(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            // Completes directly with OnExecuted instead of going through the base Succeeded.
            OnExecuted();
        }

        public override void Failed(RequestState requeststate, WebRequestEventArgs eventArgs)
        {
            var response = requeststate.Response;

            bool notFound = response.HttpStatus == HttpStatusCode.NotFound;
            bool preconditionFailed = response.HttpStatus == HttpStatusCode.PreconditionFailed;
            // Any other status skips this block and completes through the base Failed.
            if (notFound || preconditionFailed)
            {
                //Optional, we can ignore it
                Context.GetProxy<FacebookApiProxy>().FacebookProfile.IsLoggedIn = false;

                //We log it, but do not abort the process
                Debug.LogWarning("No facebook connection found for this user");

                OnExecuted();
            }
            else
            {
                base.Failed(requeststate, eventArgs);
            }
        }
    }
}
