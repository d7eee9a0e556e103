/*
 * Raises BecameInvisible, with null event data, when Unity reports that its renderer is no longer
 * visible to any camera.
 */
using UnityEngine;
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils
{
	public class DestroyOnOutOfScreen : MonoBehaviour
	{
		public GameObject ObjectToDestroy;
		public bool DestroyItself;

		public event EventHandler BecameInvisible;

		void OnBecameInvisible ()
		{
			if(BecameInvisible != null)
			{
				BecameInvisible(this, null);
			}
		}
	
	}
}
