using System;
using System.Collections.Generic;
using Tordedex.Oase.Reflections;

namespace Tordedex.Oase.Core
{
    /// <summary>
    /// Creates the context's products: the types assignable to TProduct that carry a [FactoryEntry]
    /// for this context. Each product is created on first request, with the context as its
    /// constructor argument, and kept for the next one.
    /// </summary>
    public abstract class AbstractFactory<TContext, TIdentifier, TComponent, TProduct>
        : AbstractInitializable<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        protected Dictionary<Type, FactoryTypeEntry> Entries { get; private set; }

        private readonly Dictionary<Type, TProduct> _products = new Dictionary<Type, TProduct>();

        protected AbstractFactory( TContext context )
            : base( context )
        { }

        protected AbstractFactory( TContext context, string name )
            : base( context, name )
        { }

        public AbstractFactory<TContext, TIdentifier, TComponent, TProduct> Inititalize<T>( T initSettings )
        {
            Entries = AttributeParser<TContext, TIdentifier, TComponent>.GetInstance( Context ).ParseFactoryEntryAttributes( typeof( TProduct ) );

            return this;
        }

        public T Get<T>() where T : TProduct
        {
            TProduct product;

            if( !_products.TryGetValue( typeof( T ), out product ) )
            {
                product = (TProduct)Activator.CreateInstance( Entries[typeof( T )].Type, new object[] { Context } );

                _products.Add( typeof( T ), product );
            }

            return (T)product;
        }
    }
}
