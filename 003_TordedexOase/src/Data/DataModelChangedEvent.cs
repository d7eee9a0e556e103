using System;
using System.Collections.Generic;

namespace Tordedex.Oase.Data
{
    /// <summary>
    /// Sent with ModelChanged after an update: the model and the properties the update changed.
    /// </summary>
    public class DataModelChangedEvent<T> : EventArgs
    {
        public T Model { get; private set; }

        public List<ChangedPropertyEntry> Changes { get; private set; }

        public DataModelChangedEvent( T model, List<ChangedPropertyEntry> changes )
        {
            this.Model = model;
            this.Changes = changes;
        }
    }
}
