/*
 * List of help entries that binds InfoItemData to InfoListItemUi rows using the generic list
 * behaviour.
 */
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Modules.Help.Ui
{
	public class InfoListUi : ListUi<InfoListItemUi, InfoItemData>
	{
	}
}
