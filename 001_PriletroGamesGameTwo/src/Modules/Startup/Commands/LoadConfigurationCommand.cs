/*
 * Configuration-loading startup step that loads nothing. Both overrides only log, and Execute
 * completes synchronously by calling OnExecuted, so the step finishes in the same call that starts
 * it.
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
    public class LoadConfigurationCommand : BaseCommand
    {
        public LoadConfigurationCommand(MainContext context)
            : base(context)
        { }

        public LoadConfigurationCommand(MainContext context, String name)
            : base(context, name)
        { }

        #region override/implement AbstractCommand

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(System.Object initSettings)
        {
            // When ValidateIsInitialized returns true, base.Initialize is not called again and the
            // same instance is returned for chaining.
            if (this.ValidateIsInitialized(initSettings))
            {
                return (this);
            }

            base.Initialize(initSettings);

            // initialize data
            Debug.Log("LoadConfigurationCommand.Initialize()");

            return (this);
        }

        public override void Execute(INotification executionData)
        {
            // When ValidateIsExecuting returns true, the method exits before the log line and
            // before OnExecuted.
            if (this.ValidateIsExecuting(executionData))
            {
                return;
            }

            // do the job
            Debug.Log("LoadConfigurationCommand.Execute()");

            // This is reached on every call that passes the check above, since nothing in between
            // can fail.
            this.OnExecuted();
        }

        #endregion
    }
}
