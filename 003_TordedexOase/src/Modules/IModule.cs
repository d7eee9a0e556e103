/*
 * Defines a module that adds start and stop on top of initialization and notification. It raises
 * Started and Stopped, tracks IsStarted, wraps a component and can be reset.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Notifications;

namespace Tordedex.Oase.Modules
{
    /// <summary>
    /// Handlers receive the module itself. Unlike the initializable handler, its type parameters
    /// are invariant.
    /// </summary>
    public delegate void ModuleEventHandler<TContext, TIdentifier, TComponent>(IModule<TContext, TIdentifier, TComponent> module)
        where TContext : class, IContext<TContext, TIdentifier, TComponent>;

    public interface IModule<TContext, TIdentifier, TComponent> : IInitializable<TContext, TIdentifier, TComponent>, INotificationListener<TContext>, INotifier<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        event ModuleEventHandler<TContext, TIdentifier, TComponent> Started;
        event ModuleEventHandler<TContext, TIdentifier, TComponent> Stopped;

        bool IsStarted { get; }

        TComponent Component { get; }

        /// <summary>
        /// Overload that takes untyped settings and returns the module. The generic Initialize from
        /// IInitializable remains as well.
        /// </summary>
        IModule<TContext, TIdentifier, TComponent> Initialize(object initSettings);

        void Reset();
        void Start();
        void Stop();
    }
}
