/*
 * Unity demo for GameStateMachine that starts the machine, triggers StartGame with running
 * arguments, executes the current state every frame and fires a random trigger every two seconds.
 */
using UnityEngine;
using System.Collections;

namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    public class GameStateMachineTest : MonoBehaviour
    {
        private GameStateMachine sm;

        private void Start()
        {
            sm = new GameStateMachine("Game State Machine");
            sm.StartStateMachine();

            // The args are typed as GameTriggerArgs but keep their runtime type, so reflection can
            // match a constructor taking RunningStateTriggerArgs.
            sm.Trigger(
                GameTrigger.StartGame,
                new RunningStateTriggerArgs()
                {
                    PringMsg = "Running now for first time.",
                    WaitingFrames = 1
                });

            StartCoroutine(SwitchStatesRandomly());
        }

        private void Update()
        {
            sm.Execute();
        }

        private IEnumerator SwitchStatesRandomly()
        {
            while (true)
            {
                GameTrigger randomTrigger = EnumUtils.GetRandomEnum<GameTrigger>();
                Debug.Log("Trigger: " + randomTrigger);
                sm.Trigger(randomTrigger);
                yield return new WaitForSeconds(2.0f);
            }
        }
    }
}
