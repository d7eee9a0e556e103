/*
 * List binding FaqListItemUi rows to FaqItemData entries, adding no behavior of its own.
 */
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Modules.Help.Ui
{
	public class  FaqListUi : ListUi<FaqListItemUi, FaqItemData>
	{
	}
}
