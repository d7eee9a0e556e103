/*
 * Serializable FAQ entry whose title and description are translated before display.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.Help.Data
{
	[Serializable]
	public class FaqItemData
	{
		#region Members declaration

		public string Title;
		public string Description;

		#endregion
	}
}
