using System.Collections.Generic;

namespace Tordedex.Library.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Replaces every key of the map found in the text by its value, e.g. "{playerScore}" by "42".
		/// </summary>
		public static string Replace(this string text, Dictionary<string, string> searchReplaceMap)
		{

			foreach (var entry in searchReplaceMap) text = text.Replace(entry.Key, entry.Value);
			return text;
		}
	}
}
