/*
 * Carries the name of the changed property, set once at construction and read-only afterwards.
 */
using System;

namespace Tordedex.Library.Data
{
	public class PropertyChangedEventArgs : EventArgs
	{
		public string PropertyName { get; private set; }

		public PropertyChangedEventArgs(string propertyName)
		{
			PropertyName = propertyName;
		}
	}
}
