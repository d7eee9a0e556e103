namespace Tordedex.Library.Data
{
	/// <summary>
	/// Raised by data objects when one of their properties changed its value.
	/// </summary>
	public interface INotifyPropertyChanged
	{
		event PropertyChangedEventHandler PropertyChanged;
	}
}
