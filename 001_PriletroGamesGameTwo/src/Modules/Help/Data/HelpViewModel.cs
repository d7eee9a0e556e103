/*
 * Empty view model type that the help proxy hands to the help window.
 */
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Modules.Help.Data
{
	public class HelpViewModel : BaseViewModel
	{
	}
}
