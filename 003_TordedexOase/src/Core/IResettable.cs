/*
 * Declares one Reset operation for objects that can be returned to a reset state.
 */
namespace Tordedex.Oase.Core
{
    public interface IResettable
    {
        void Reset();
    }
}
