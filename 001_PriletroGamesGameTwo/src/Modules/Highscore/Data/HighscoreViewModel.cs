/*
 * Empty view model for the highscore module; it adds nothing to BaseViewModel.
 */
using System.Xml.Serialization;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Data;

namespace Priletro.Games.GameTwo.Modules.Highscore.Data
{
	public class HighscoreViewModel : BaseViewModel
	{
	}
}
