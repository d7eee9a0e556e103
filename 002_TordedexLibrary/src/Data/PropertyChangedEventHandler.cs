/*
 * Signature of PropertyChanged: the sending object and the arguments naming the changed property.
 */
namespace Tordedex.Library.Data
{
	public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs evt);
}
