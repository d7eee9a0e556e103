/*
 * Describes a value carrier that raises change notifications and can clone itself.
 */
using Tordedex.Library.Data;

namespace Tordedex.Oase.Data
{
    public interface ITransferObject : INotifyPropertyChanged
    {
        ITransferObject Clone();
    }
}
