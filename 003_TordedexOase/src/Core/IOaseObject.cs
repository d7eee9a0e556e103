/*
 * Gives framework objects a Guid and a name to identify them.
 */
using System;

namespace Tordedex.Oase.Core
{
    public interface IOaseObject
    {
        Guid Guid { get; }
        string Name { get; }
    }
}
