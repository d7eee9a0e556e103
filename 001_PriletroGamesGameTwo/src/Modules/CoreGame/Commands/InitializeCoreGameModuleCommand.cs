using Priletro.Games.GameTwo.Modules.CoreGame.Mediators;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.CoreGame.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using System;
using UnityEngine;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Commands
{
    /// <summary>
    /// The core game command, gets executed when CoreGameModule gets loaded
    /// </summary>
    [CommandInterest(NoteTypes.InitializeCoreGameModuleCommand, MainContextIdentifier.Main)]
    [CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
    public class InitializeCoreGameModuleCommand : BaseCommand
    {
        public InitializeCoreGameModuleCommand(MainContext context)
            : base(context)
        {
            IsExecuting = false;
        }

        public InitializeCoreGameModuleCommand(MainContext context, String name)
            : base(context, name)
        {
            IsExecuting = false;
        }

        /// <summary>
        /// Implements the Initialize method
        /// </summary>
        /// <param name="initSettings">The initialization settings</param>
        /// <returns>The a reference to the command</returns>
        public override Tordedex.Oase.Commands.ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            return this;
        }

        /// <summary>
        /// Implements the Execute method
        /// </summary>
        /// <param name="executionData">The data which is associated with the current notification</param>
        public override void Execute(INotification executionData)
        {
            if (ValidateIsExecuting(executionData))
            {
                return;
            }

            // init module
            CoreGameModule module = Context.GetModule<CoreGameModule>(Context.Component);
            module.Initialize(executionData.Data);

            // init module components
            InitializeModuleComponents(executionData.Data);

            // start module
            module.Start();

            OnExecuted();
        }

        private void InitializeModuleComponents(object initSettings)
        {
            // game proxy
            CoreGameProxy proxy = Context.GetProxy<CoreGameProxy>();
            proxy.Initialize(initSettings);

            // main canvas handling            
            var gameUi = MainComponent.GetInstance().MainCanvas.GetUi<CoreGameUi>(RouteTypes.Game);
            gameUi.transform.SetParent(MainComponent.GetInstance().MainCanvas.transform, false);

            // ui mediator
            Context.GetMediator<CoreGameUiMediator>("CoreGameUiMediator", gameUi.GetComponent<CoreGameUi>()).Initialize(proxy.ViewModel);
        }
    }
}
