/*
 * Delegate that passes its source and untyped data; it is contravariant in the source type.
 */
namespace Tordedex.Oase.NamespaceDefinition
{
    public delegate void InitializedEventHandler<in TSource>(TSource source, object data);
}
