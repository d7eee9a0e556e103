/*
 * Command base for Unity contexts. The constraint narrows TContext to AbstractContext, so a
 * command can hand work to that context's action queue, which runs on the thread that calls
 * ExecuteSynchronized.
 */
using System;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;

namespace Tordedex.Oase.Unity.Base
{
    public abstract class UnityCommand<TContext, TIdentifier, TComponent> : AbstractCommand<TContext, TIdentifier, TComponent>
        where TContext : AbstractContext<TContext, TIdentifier, TComponent>
    {
        protected UnityCommand( TContext context )
            : base( context )
        { }

        protected UnityCommand( TContext context, string name )
            : base( context, name )
        { }

        /// <summary>
        /// Runs the action on the main thread, at the context's next ExecuteSynchronized.
        /// </summary>
        protected void Synchronize( Action action )
        {
            Context.Synchronize( action );
        }
    }
}
