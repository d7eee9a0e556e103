/*
 * Signature of a culture change notice, with the culture before and after the change.
 */
using System.Globalization;

namespace Tordedex.Library.Utils
{
	public delegate void CultureChangedEventHandler(CultureInfo oldCulture, CultureInfo newCulture);
}
