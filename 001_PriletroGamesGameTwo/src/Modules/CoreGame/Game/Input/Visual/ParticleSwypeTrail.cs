/*
 * Uses a particle system as a swipe trail. Starting stops it, moves it and replays it, moving
 * either sets or shifts its position, and ending hides its GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.Visual
{
	public class ParticleSwypeTrail : SwypeTrail
	{
		public ParticleSystem Trail;

		public override void StartTrail (Vector3 startPoint)
		{
			Trail.Stop();

			Trail.transform.position = startPoint;

			Trail.gameObject.SetActive(true);

			Trail.Play();
		}

		public override void MoveTrail (Vector3 v)
		{
			Trail.transform.position = v;
		}

		public void MoveTrail (List<Vector3> points)
		{
			if(points.Count < 2)
			{
				return;
			}

			// Shifts by the last step, e.g. (1,0,0) then (3,1,0) moves it by (2,1,0).
			Vector3 diff = (points[points.Count-1] - points[points.Count -2]);
			Trail.transform.position += diff;
		}

		public override void EndTrail (Vector2 endPoint)
		{
			Trail.gameObject.SetActive(false);
		}
	}
}
