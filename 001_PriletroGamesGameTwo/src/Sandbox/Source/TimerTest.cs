/*
 * Tests pausable timers from keyboard input. Down Arrow creates one realtime timer with a value of
 * 4 and restarts it on later presses. Jump toggles the factory's pause flag and Time.timeScale
 * together, and each event logs real time in whole seconds.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Shared.Utils.Timers;

namespace Sandbox.Source {
	public class TimerTest : MonoBehaviour {

		private ITimer timerTest;

		void Update() {
			if (Input.GetKeyDown(KeyCode.DownArrow)) {
				if (timerTest == null) {
					timerTest = TimerFactory.Instance.CreateTimer(TimerType.Realtime, 4, OnTimerElapsed, true);
				}
				else {
					timerTest.Restart();
				}

				Debug.LogError("Timer Start: " + (int)Time.realtimeSinceStartup);
			}

			if (Input.GetButtonDown("Jump")) {
				// This assigns the negated flag and then branches on the new value, so true means
				// a pause has just begun.
				if (TimerFactory.Instance.IsPaused = !TimerFactory.Instance.IsPaused) {
					Time.timeScale = 0f;
					Debug.LogWarning("1-PauseStart: " + (int)Time.realtimeSinceStartup);
				}
				else {
					Time.timeScale = 1f;
					Debug.LogWarning("2-PauseEnd: " + (int)Time.realtimeSinceStartup);
				}
			}
		}

		private void OnTimerElapsed(ITimer timer) {
			Debug.LogError("Timer Elapsed: " + (int)Time.realtimeSinceStartup);
		}
	}
}
