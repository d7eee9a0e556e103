using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Ui;
using Tordedex.Oase.Mediators;

namespace Priletro.Games.GameTwo.Shared.Mediators
{
    /// <summary>
    /// Mediator of a window that is a route target: the Router turns it On and Off, which shows and
    /// hides the window. Initialize registers it with the Router under the window's route and
    /// executes the routes the window asks for.
    /// </summary>
    public abstract class AbstractUiMediator<T> : BaseMediator, IRouteTarget
        where T : WindowUi
    {
        protected AbstractUiMediator(MainContext context)
            : base(context)
        {
            IsArchivable = true;
        }

        protected AbstractUiMediator(MainContext context, string name)
            : base(context, name)
        {
            IsArchivable = true;
        }

        protected AbstractUiMediator(MainContext context, string name, BaseComponent component)
            : base(context, name, component)
        {
            IsArchivable = true;
        }

        public T Ui
        {
            get { return Component as T; }
        }

        /// <summary>
        /// The route the window represents.
        /// </summary>
        public RouteTypes RouteType
        {
            get { return Ui.TargetRouteType; }
        }

        public bool IsOverlay { get; protected set; }

        public bool IsNestedRouteTarget { get; protected set; }

        public bool IsModal { get; protected set; }

        public bool IsArchivable { get; protected set; }

        public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            base.Initialize(initSettings);

            Router.GetInstance().AddRouteTarget(this);

            Ui.ExecuteRoute += (source, routeType, data) => ExecuteRoute(routeType, data);

            return this;
        }

        /// <summary>
        /// Shows the window.
        /// </summary>
        /// <returns>True if visited by route, otherwise false.</returns>
        public virtual bool On(RouteEventArgs routeEvent)
        {
            Ui.Show();

            return true;
        }

        /// <summary>
        /// Hides the window.
        /// </summary>
        /// <returns>True if we need to cleanup after ourself, otherwise false.</returns>
        public virtual bool Off(RouteEventArgs routeEvent)
        {
            Ui.Hide();

            return true;
        }

        protected void ExecuteRoute(RouteTypes routeType, object data = null)
        {
            Router.GetInstance().Execute(new Route(this, routeType, data));
        }
    }
}
