/*
 * Wraps a list of FAQ entries; Count reads that list, so ItemDataList must be assigned first.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared.Data;

namespace Priletro.Games.GameTwo.Modules.Help.Data
{
	public class FaqItemDataProvider : IListDataProvider<FaqItemData>
	{
		public List<FaqItemData> ItemDataList { get; set; }

		public int Count
		{
			get { return ItemDataList.Count; }
		}
	}
}
