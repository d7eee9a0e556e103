/*
 * Gives proxies a base whose two constructors pass the context and optional name to AbstractProxy.
 * Unlike the other bases here, it only requires TContext to be a class implementing IContext.
 */
using Tordedex.Oase.Core;
using Tordedex.Oase.Proxies;

namespace Tordedex.Oase.Unity.Base
{
    public abstract class UnityProxy<TContext, TIdentifier, TComponent> : AbstractProxy<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        protected UnityProxy( TContext context )
            : base( context )
        { }

        protected UnityProxy( TContext context, string name )
            : base( context, name )
        { }
    }
}
