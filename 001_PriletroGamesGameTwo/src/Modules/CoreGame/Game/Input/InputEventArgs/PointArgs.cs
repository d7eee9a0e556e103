/*
 * Event arguments that carry a single settable Vector3 point.
 */
using System;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.InputEventArgs
{
	public class PointArgs : EventArgs
	{
		public PointArgs (Vector3 point)
		{
			Point = point;
		}

		public Vector3 Point {get;set;}
	}
}
