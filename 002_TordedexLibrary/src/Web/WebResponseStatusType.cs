namespace Tordedex.Library.Web
{
	/// <summary>
	/// Tells whether a WebResponse holds an HTTP status or a WebException status.
	/// </summary>
	public enum WebResponseStatusType
	{
		HttpStatus,
		WebExceptionStatus
	}
}
