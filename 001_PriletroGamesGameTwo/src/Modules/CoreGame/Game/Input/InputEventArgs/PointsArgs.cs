/*
 * Event arguments that wrap a list of Vector3 points.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.InputEventArgs
{
	public class PointsArgs : EventArgs
	{
		public PointsArgs (List<Vector3> points)
		{
			// Stores the caller's list reference without copying it, so later changes to that list
			// show through Points.
			Points = points;
		}

		public List<Vector3> Points {get;set;}
	}
}
