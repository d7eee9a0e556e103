/*
 * Brings up the routing test module when its note arrives. Execute gets the RoutingTestModule from
 * the context, initializes it with the note's data, builds its UI and mediator, and only then
 * starts it. The UI is looked up in the scene as a game object named RoutingTestUi, and one is
 * created on the fly when none is found. The mediator receives that object's RoutingTestUi
 * component and, through it, sets up the nested test mediators.
 */
namespace Priletro.Games.GameTwo.Modules.RoutingTest.Commands
{
    using UnityEngine;
    using Tordedex.Oase.Reflections;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Modules.RoutingTest.Ui;
    using Priletro.Games.GameTwo.Modules.RoutingTest.Mediators;
    using Priletro.Games.GameTwo.Modules.Startup.Ui;

    /// <summary>
    /// Binds the command to the InitializeRoutingTestModuleCommand note type in the Main context.
    /// </summary>
    [CommandInterest(NoteTypes.InitializeRoutingTestModuleCommand, MainContextIdentifier.Main)]
    public class InitializeRoutingTestModuleCommand : BaseCommand
    {
        #region Constructors

        public InitializeRoutingTestModuleCommand(MainContext context)
            : base(context)
        {
            this.IsExecuting = false;
        }

        public InitializeRoutingTestModuleCommand(MainContext context, string name)
            : base(context, name)
        {
            this.IsExecuting = false;
        }

        #endregion

        #region ICommand implementation

        public override Tordedex.Oase.Commands.ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // When ValidateIsInitialized returns true, the command returns itself at once and
            // base.Initialize is skipped.
            if (this.ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);

            return this;
        }

        public override void Execute(Tordedex.Oase.Notifications.INotification executionData)
        {
            if (this.ValidateIsExecuting(executionData))
            {
                return;
            }

            var module = this.Context.GetModule<RoutingTestModule>(this.Context.Component);
            module.Initialize(executionData.Data);

            this.InitializeModuleComponents(executionData.Data);

            // Start comes last because RoutingTestModule.Start throws TypeInitializationException
            // unless IsInitialized is set, and because the UI and mediator must already exist when
            // OnStarted fires.
            module.Start();

            this.OnExecuted();
        }

        private void InitializeModuleComponents(object initSettings)
        {
            // Find gameobject containing script component by name
            GameObject ui = GameObject.Find("RoutingTestUi");
            // GameObject.Find returns null when no active object has this name. The fallback then
            // builds one with a RoutingTestUi and a StartupUi whose TargetRouteType is
            // RoutingTest, and logs a warning.
            if (null == ui)
            {
                // If not found, create empty gameobject and add script component
                ui = new GameObject();
                ui.name = "RoutingTestUi";
                ui.AddComponent<RoutingTestUi>();
                ui.AddComponent<StartupUi>().TargetRouteType = RouteTypes.RoutingTest;
                Debug.LogWarning("[WARN] Tordedex.Oase.Unity: Please create suitable Ui gameobject and add Ui component \'RoutingTestUi\' in the scene or change the logic. temp gameobject created.");
            }

            // create mediator
            this.Context.GetMediator<RoutingTestMediator>("RoutingTestMediator", ui.GetComponent<RoutingTestUi>()).Initialize(null);
        }

        #endregion ICommand implementation
    }
}
