/*
 * Wraps a list of info entries; Count reads that list, so ItemDataList must be assigned first.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared.Data;

namespace Priletro.Games.GameTwo.Modules.Help.Data
{
	public class InfoItemDataProvider : IListDataProvider<InfoItemData>
	{
		public List<InfoItemData> ItemDataList { get; set; }

		public int Count
		{
			get { return ItemDataList.Count; }
		}
	}
}
