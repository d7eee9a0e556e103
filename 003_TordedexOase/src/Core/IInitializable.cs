/*
 * Defines the lifecycle shared by contexts, mediators, modules and proxies: an identified,
 * contextual, disposable object that is set up with settings and raises Initialized and Disposed.
 */
using System;

namespace Tordedex.Oase.Core
{
    /// <summary>
    /// Handlers receive the instance typed as the base lifecycle interface.
    /// </summary>
    public delegate void InitializableEventHandler<in TContext, in TIdentifier, in TComponent>(IInitializable<TContext, TIdentifier, TComponent> instance)
        where TContext : class, IContext<TContext, TIdentifier, TComponent>;

    public interface IInitializable<out TContext, out TIdentifier, out TComponent> : IOaseObject, IContextual<TContext, TIdentifier, TComponent>, IDisposable
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        event InitializableEventHandler<TContext, TIdentifier, TComponent> Initialized;
        event InitializableEventHandler<TContext, TIdentifier, TComponent> Disposed;

        bool IsInitialized { get; }
        bool IsDisposed { get; }
        object InitSettings { get; }

        /// <summary>
        /// Settings are generic at the call, but InitSettings exposes them only as object.
        /// </summary>
        IInitializable<TContext, TIdentifier, TComponent> Initialize<T>(T initSettings);
    }
}
