/*
 * Drives the startup screen. On initialization it connects StartupUi to the StartupViewModel
 * passed as init settings, runs its route and waits for the UI's show animation to end. That end
 * sends the startup macro command notification. When the macro reports it has finished, the
 * mediator routes either to the game scene loader or to the router's default route, depending on
 * whether the backend reports a first login.
 */
using Priletro.Games.GameTwo.Modules.Startup.Data;
using Priletro.Games.GameTwo.Modules.Startup.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Startup.Mediators
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class StartupMediator : AbstractUiMediator<StartupUi>
    {
        public StartupMediator(MainContext context) : base(context) { }
        public StartupMediator(MainContext context, string name) : base(context, name) { }
        public StartupMediator(MainContext context, string name, BaseComponent component) : base(context, name, component) { }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);
            Ui.Initialize(Context);
            // InitSettings is cast with as, so anything other than a StartupViewModel yields null.
            // The ViewModel setter ignores null, and then no progress bindings are made.
            Ui.ViewModel = InitSettings as StartupViewModel;
            ExecuteRoute(RouteType, null);

            Ui.AnimationFinished += OnAnimationFinished;

            return this;
        }

        private void OnAnimationFinished(string name)
        {
            // Other animations finishing on the same UI are ignored; only the show animation
            // starts the startup macro.
            if (name != Ui.ShowUiAnimation) return;
            Notify(new CommandNotification(this, NoteTypes.StartupModuleMacroCommand));
        }

        [DelegateInterest(NoteTypes.StartupModuleMacroCommandFinished, MainContextIdentifier.Main)]
        protected void StartupModuleMacroCommandFinished(DelegateNotification note)
        {
            Synchronize(() =>
            {
                if (Context.GetProxy<BackendProxy>().IsFirstLogin)
                {
                    Router.GetInstance().Execute(new Route(this, RouteTypes.SceneLoader, "Game"));
                }
                else
                {
                    Router.GetInstance().ExecuteDefaultRoute();
                }
            });
        }
    }
}
