/*
 * Starts the Facebook SDK through the FacebookApiProxy and finishes only when the SDK reports
 * back. Initialize caches the proxy from the context. Execute hands the proxy two callbacks and
 * returns without completing, so the command stays pending until OnInitComplete logs the login and
 * init state, drops the cached proxy and calls OnExecuted. Initialize must run before Execute, or
 * the proxy field is still null.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Facebook.Unity;
using UnityEngine;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands
{
    public class InitializeFacebookCommand : BaseCommand
    {
        #region fields

        private FacebookApiProxy _facebookProxy;

        #endregion

        public InitializeFacebookCommand(MainContext context)
            : base(context)
        { }

        public InitializeFacebookCommand(MainContext context, String name)
            : base(context, name)
        { }

        #region override/implement AbstractCommand

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(System.Object initSettings)
        {
            if (this.ValidateIsInitialized(initSettings))
            {
                return (this);
            }

            base.Initialize(initSettings);

            // initialize data
            Debug.Log("InitializeFacebookCommand.Initialize()");

            this._facebookProxy = this.Context.GetProxy<FacebookApiProxy>();

            return (this);
        }

        public override void Execute(INotification executionData)
        {
            if (this.ValidateIsExecuting(executionData))
            {
                return;
            }

            // do the job
            Debug.Log("InitializeFacebookCommand.Execute()");

            // There is no OnExecuted call here, because completion is deferred to OnInitComplete.
            this._facebookProxy.Init(OnInitComplete, OnHideUnity);
        }

        #endregion

        #region facebook init delegates

        private void OnInitComplete()
        {
            Debug.Log(String.Format("Facebook OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized));

            // Releases the proxy reference once initialization has finished, since nothing in this
            // class uses it after this point.
            this._facebookProxy = null;

            // mark command as executed

            this.OnExecuted();
        }

        private void OnHideUnity(bool isGameShown)
        {
            // Only logs the visibility flag; the game is neither paused nor resumed here.
            Debug.Log(String.Format("Success Response: OnHideUnity Called {0}\n", isGameShown));
        }
        
        #endregion
    }
}
