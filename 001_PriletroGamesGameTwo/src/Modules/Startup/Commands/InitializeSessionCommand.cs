/*
 * Startup step for the session that performs no session work itself. Initialize and Execute each
 * log a line, and Execute marks the command executed right away, so the step never waits on
 * anything.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using UnityEngine;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands
{
    public class InitializeSessionCommand : BaseCommand
    {
        public InitializeSessionCommand(MainContext context)
            : base(context)
        { }

        public InitializeSessionCommand(MainContext context, String name)
            : base(context, name)
        { }

        #region override/implement AbstractCommand

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(System.Object initSettings)
        {
            // A true result from ValidateIsInitialized skips base initialization and returns this
            // instance unchanged.
            if (this.ValidateIsInitialized(initSettings))
            {
                return (this);
            }

            base.Initialize(initSettings);

            // initialize data
            Debug.Log("InitializeSessionCommand.Initialize()");

            return (this);
        }

        public override void Execute(INotification executionData)
        {
            // A true result from ValidateIsExecuting ends the call without logging, so OnExecuted
            // is not reached on that path.
            if (this.ValidateIsExecuting(executionData))
            {
                return;
            }

            // do the job
            Debug.Log("InitializeSessionCommand.Execute()");

            this.OnExecuted();
        }

        #endregion

    }
}
