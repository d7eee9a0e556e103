/*
 * The Oase context of the whole app: it creates the proxies, mediators and modules from their
 * [FactoryEntry] attributes, starts the [CommandInterest] commands on their notes and queues
 * Synchronize actions for the main thread. One context exists per identifier; MainComponent
 * creates the Main one. ServiceFailedHandler is the default failed handler of every backend request.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Services;
using Tordedex.Library.Web;
using Tordedex.Oase.Core;
using UnityEngine;

namespace Priletro.Games.GameTwo.Shared
{
    public class MainContext : AbstractContext<MainContext, MainContextIdentifier, BaseComponent>
    {
        private static readonly Dictionary<MainContextIdentifier, MainContext> Instances = new Dictionary<MainContextIdentifier, MainContext>();

        public MainContext(MainContextIdentifier identifier, BaseComponent component, OaseEnvironment environment)
            : base(identifier, component, environment)
        {
            Instances[identifier] = this;
        }

        public static MainContext GetInstance(MainContextIdentifier identifier)
        {
            MainContext context;
            return Instances.TryGetValue(identifier, out context) ? context : null;
        }

        /// <summary>
        /// Logs the failed request. A token that will expire soon is refreshed before a request goes
        /// out (RequestState.Send), not after it failed.
        /// </summary>
        public void ServiceFailedHandler(RequestState requestState, WebRequestEventArgs eventArgs)
        {
            Debug.LogError("MainContext.ServiceFailedHandler( requestId: '" + requestState.RequestId + "' ) " +
                "Status: " + eventArgs.Response.HttpStatus + "; " +
                "Message: " + eventArgs.Response.Message);
        }
    }
}
