/*
 * Gives each context a single proxy factory and initializes it with settings.
 */
using System.Collections.Generic;
using Tordedex.Oase.Core;



namespace Tordedex.Oase.Proxies
{
    public class ProxyFactory<TContext, TIdentifier, TComponent> 
        : AbstractFactory<TContext, TIdentifier, TComponent, IProxy<TContext, TIdentifier, TComponent>>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        /// <summary>
        /// Static map keyed by context; the factory made for a context is returned for every later
        /// call with that context.
        /// </summary>
        private static readonly Dictionary<TContext, ProxyFactory<TContext, TIdentifier, TComponent>> InstanceMap =
            new Dictionary<TContext, ProxyFactory<TContext, TIdentifier, TComponent>>();

        public static ProxyFactory<TContext, TIdentifier, TComponent> GetInstance(TContext context)
        {
            ProxyFactory<TContext, TIdentifier, TComponent> factory;

            // A null context makes ContainsKey throw ArgumentNullException.
            if( InstanceMap.ContainsKey(context) )
                factory = InstanceMap[context];
            else
            {
                factory = new ProxyFactory<TContext, TIdentifier, TComponent>(context);

                InstanceMap.Add( context, factory );
            }

            return factory;
        }

        protected ProxyFactory(TContext context) 
            : base(context)
        {
        }

        protected ProxyFactory( TContext context, string name ) 
            : base( context, name )
        {
        }

        public ProxyFactory<TContext, TIdentifier, TComponent> Inititalize( object initSettings )
        {
            // When ValidateIsInitialized returns true, the base Inititalize is skipped and this is
            // returned as is. Otherwise the settings pass to the base as object.
            if( ValidateIsInitialized(initSettings) )
                return this;

            base.Inititalize<object>(initSettings);

            return this;
        }
    }
}
