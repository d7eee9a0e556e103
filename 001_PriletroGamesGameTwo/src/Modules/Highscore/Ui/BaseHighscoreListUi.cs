/*
 * Highscore list base that relays each row's replay click as one list event carrying the seed,
 * module range and ambassador.
 */
using System;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
	public abstract class BaseHighscoreListUi<TItem> : ListUi<TItem, HighscoreDataModel>
		where TItem : BaseHighscoreListItemUi
	{
		public event Action<long, int, Ambassador> ReplaySeedClicked;

		protected override TItem CreateItem(HighscoreDataModel itemData, int idx)
		{
			var item = base.CreateItem(itemData, idx);
			// The row event carries only the seed; the captured itemData supplies the module range
			// and ambassador.
			item.ReplaySeedClicked += l =>
			                     	{
			                     		var handler = ReplaySeedClicked;
			                     		if (handler != null) handler(itemData.Seed, itemData.ModuleRange, itemData.Ambassador);
			                     	};
			return item;
		}
	}
}
