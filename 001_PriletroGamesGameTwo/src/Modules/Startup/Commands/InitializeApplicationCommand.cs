/*
 * Runs the first startup step. It makes the context's service-failure handler the backend's
 * default, prepares the scene-loader screen mediator and the backend and Facebook proxies, then
 * broadcasts InitializeAllModules and marks itself executed. Execute finishes in one synchronous
 * call, so the command is complete as soon as the notification has gone out.
 */
using System;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Services;
using Priletro.Games.GameTwo.Shared.Ui;
using UnityEngine;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands
{
    public class InitializeApplicationCommand : BaseCommand
    {
        public InitializeApplicationCommand(MainContext context)
            : base(context)
        { }

        public InitializeApplicationCommand(MainContext context, String name)
            : base(context, name)
        { }

        #region override/implement AbstractCommand

        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(System.Object initSettings)
        {
            // When ValidateIsInitialized returns true, base initialization is skipped and the same
            // instance is returned, so callers can chain on the result either way.
            if (this.ValidateIsInitialized(initSettings))
            {
                return (this);
            }

            base.Initialize(initSettings);

            // initialize data
            Debug.Log("InitializeApplicationCommand.Initialize()");

            return (this);
        }

        public override void Execute(INotification executionData)
        {
            if (this.ValidateIsExecuting(executionData))
            {
                return;
            }

            // do the job
            Debug.Log("InitializeApplicationCommand.Execute()");

            // This is set first so it is already in place when the proxies are initialized and
            // when the modules react to the notification below.
            BackendService.GetInstance().DefaultFailedHandler = new RequestStateHandlerProxy(this.Context.ServiceFailedHandler);

            this.InitializeMediators();
            this.InitializeProxies();

            // notify submodules
            this.Notify(new CommandNotification(this, NoteTypes.InitializeAllModules));

            // mark command as executed
            this.OnExecuted();
        }

        #endregion


        #region private methods

        private void InitializeMediators()
        {

            // Looks up the mediator by name, together with the SceneLoader view taken from the
            // main canvas, and passes on this command's own init settings.
            this.Context.GetMediator<SceneLoaderUiMediator>("SceneLoaderUiMediator", MainComponent.GetInstance().MainCanvas.GetUi<SceneLoaderUi>(RouteTypes.SceneLoader))
                .Initialize(this.InitSettings);

        }

        private void InitializeProxies()
        {
            // Both proxies get null settings, unlike the mediator above, which receives this
            // command's InitSettings.
            this.Context.GetProxy<BackendProxy>().Initialize(null);
            this.Context.GetProxy<FacebookApiProxy>().Initialize(null);

        }

        #endregion

    }
}
