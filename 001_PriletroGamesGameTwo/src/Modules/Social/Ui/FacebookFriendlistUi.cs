/*
 * Friend list whose rows are FacebookFriendlistItemUi items bound to FacebookFriendDataModel
 * entries.
 */
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Modules.Social.Ui
{
    public class FacebookFriendlistUi : ListUi<FacebookFriendlistItemUi, FacebookFriendDataModel>
	{
	}
}
