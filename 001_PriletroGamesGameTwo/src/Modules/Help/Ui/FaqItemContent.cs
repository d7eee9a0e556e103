/*
 * One alternative FAQ row layout: its root object, description text and ambassador objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.Help.Ui
{
	[Serializable]
	public class FaqItemContent
	{
		public GameObject Parent;
		public Text Description;
		public GameObject[] Ambassadors;
	}
}
