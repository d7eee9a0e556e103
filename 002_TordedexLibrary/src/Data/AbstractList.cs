using System.Collections.Generic;

namespace Tordedex.Library.Data
{
	/// <summary>
	/// Base of the framework's lists, named by ListEventHandler.
	/// </summary>
	public abstract class AbstractList<T> : List<T>
	{
	}
}
