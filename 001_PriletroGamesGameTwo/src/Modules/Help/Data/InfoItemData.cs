/*
 * Serializable info entry holding a title, a description and a sprite to show.
 */
using System;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.Help.Data
{
	[Serializable]
	public class InfoItemData
	{
		#region Members declaration

		public string Title;
		public string Description;
		public Sprite Image;

		#endregion
	}
}
