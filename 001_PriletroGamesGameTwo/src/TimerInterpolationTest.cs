/*
 * Moves the object back and forth using linear TweenFloat values, after Awake hands the clock
 * assigned in the inspector to the shared TimerFactory.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using Priletro.Games.GameTwo.Shared.Utils.Timers;

public class TimerInterpolationTest : MonoBehaviour {
	public Vector3 startPosition;
	public Vector3 targetPosition;
	private float t;
	public UnityClock clock;
	private ITimer timer;
	private TweenFloat tween;
	private float direction = 1f;
	private float duration = 1f;

	void Awake() {
		TimerFactory.Instance.Initialize(clock);
	}

	void Start() {
		tween = new TweenFloat(0f, 1f, duration, Ease.Linear);
		tween.Finished += new TweenFinishedHandler(OnFinished);
	}
	void OnFinished() {
		direction *= -1f;

		if (direction < 0f) {
			tween = new TweenFloat(1f, 0f, duration, Ease.Linear);
			tween.Finished += new TweenFinishedHandler(OnFinished);
		} else {
			tween = new TweenFloat(0f, 1f, duration, Ease.Linear);
			tween.Finished += new TweenFinishedHandler(OnFinished);
		}
	}
	void Update() {
		t = tween.EaseFloat();
		// The weights are the reverse of the usual lerp: t = 1 gives startPosition and t = 0 gives
		// targetPosition, so t = 0.25 sits a quarter of the way from target to start.
		transform.position = startPosition * t + (1f - t) * targetPosition;
	}
}
