/*
 * Brings up the social module when either of its two notes arrives. Execute initializes the
 * SocialModule with the note's data, sets up its proxy and mediators, then starts the module. The
 * SocialProxy is initialized with that same data, and its ViewModel becomes the settings of the
 * social UI mediator. Both UIs come from the MainCanvas of the MainComponent instance, looked up
 * by route type rather than by scene name.
 */
namespace Priletro.Games.GameTwo.Modules.Social.Commands
{
    using Tordedex.Oase.Reflections;
    using Priletro.Games.GameTwo.Shared;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Modules.Social.Proxies;
    using Priletro.Games.GameTwo.Modules.Social.Mediators;
    using Priletro.Games.GameTwo.Modules.Social.Ui;
    using Priletro.Games.GameTwo.Modules.Startup;

    /// <summary>
    /// Registered twice, so the command runs for both the InitializeSocialModuleCommand note and
    /// the InitializeAllModules note in the Main context.
    /// </summary>
    [CommandInterest(NoteTypes.InitializeSocialModuleCommand, MainContextIdentifier.Main)]
    [CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
    public class InitializeSocialModuleCommand : BaseCommand
    {
        #region Constructors

        public InitializeSocialModuleCommand(MainContext context)
            : base(context)
        {
            this.IsExecuting = false;
        }

        public InitializeSocialModuleCommand(MainContext context, string name)
            : base(context, name)
        {
            this.IsExecuting = false;
        }

        #endregion

        #region ICommand implementation

        public override Tordedex.Oase.Commands.ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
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

            var module = this.Context.GetModule<SocialModule>(this.Context.Component);
            // Initialize comes before the component setup and Start, so the module has its
            // settings before the proxy and mediators are built and before it is started.
            module.Initialize(executionData.Data);

            this.InitializeModuleComponents(executionData.Data);

            module.Start();

            this.OnExecuted();
        }

        private void InitializeModuleComponents(object initSettings)
        {
            // create proxy
            SocialProxy socialProxy = this.Context.GetProxy<SocialProxy>();
            // The proxy is initialized before the mediators because SocialUiMediator is given the
            // proxy's ViewModel next.
            socialProxy.Initialize(initSettings);

            // create mediator
            this.Context.GetMediator<SocialUiMediator>("SocialUiMediator", MainComponent.GetInstance().MainCanvas.GetUi<SocialUi>(RouteTypes.Social)).Initialize(socialProxy.ViewModel);

            // create mediator
            this.Context.GetMediator<FacebookLoginUiMediator>("FacebookLoginUiMediator", MainComponent.GetInstance().MainCanvas.GetUi<FacebookLoginUi>(RouteTypes.FacebookLogin)).Initialize(null);
        }

        #endregion ICommand implementation
    }
}
