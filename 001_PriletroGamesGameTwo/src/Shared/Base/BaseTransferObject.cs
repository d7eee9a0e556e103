/*
 * Game-level base for transfer objects, deriving from AbstractTransferObject unchanged.
 */
using System.Xml.Serialization;

using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Shared.Base
{
    public abstract class BaseTransferObject : AbstractTransferObject
    {

        protected BaseTransferObject()
        {
        }
        
    }

}
