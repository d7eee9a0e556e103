/*
 * Delegate for list events that receives the list, the affected element and its index.
 */
using Tordedex.Library.Data;

namespace Tordedex.Oase.Data
{
    public delegate void ListEventHandler<T>(AbstractList<T> list, T element, int idx);
}
