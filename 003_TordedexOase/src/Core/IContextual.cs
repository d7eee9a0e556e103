/*
 * Gives an object access to its context. The out parameters let it be read as a base context type.
 */
namespace Tordedex.Oase.Core
{
    public interface IContextual<out TContext, out TIdentifier, out TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        TContext Context { get; }
    }
}
