using System.Collections.Generic;
using Tordedex.Library.Data;

namespace Tordedex.Oase.Data
{
    public abstract class AbstractTransferObject : ITransferObject
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected AbstractTransferObject()
        { }

        public abstract ITransferObject Clone();

        /// <summary>
        /// Assigns the value and raises PropertyChanged, unless the field holds an equal value already.
        /// </summary>
        protected void SetProperty<T>( string name, ref T field, T value )
        {
            if( EqualityComparer<T>.Default.Equals( field, value ) )
                return;

            field = value;

            var handler = PropertyChanged;
            if( handler != null )
                handler( this, new PropertyChangedEventArgs( name ) );
        }
    }
}
