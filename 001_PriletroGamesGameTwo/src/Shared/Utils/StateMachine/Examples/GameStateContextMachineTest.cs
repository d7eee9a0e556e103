/*
 * Unity demo that builds and starts the context machine, moves it to Running with arguments, then
 * lets Update run the current state each frame while a coroutine fires a random trigger every two
 * seconds.
 */
using UnityEngine;
using System.Collections;

namespace Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples
{
    public class GameStateContextMachineTest : MonoBehaviour
    {
        private GameStateContextMachine sm;
        private GameContext gameContext;

        private void Start()
        {
            gameContext = new GameContext();
            sm = new GameStateContextMachine(gameContext, "Game State Machine");
            sm.StartStateMachine();
            
            // WaitingFrames 1 makes the running state print on every Execute; the args reach the
            // state's constructor together with the context.
            sm.Trigger(
                GameContextTrigger.StartGame,
                new RunningContextTriggerArgs()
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
                GameContextTrigger randomTrigger = EnumUtils.GetRandomEnum<GameContextTrigger>();
                Debug.Log("Trigger: " + randomTrigger);
                // Refused triggers just return false; accepted ones build the new state from the
                // context alone.
                sm.Trigger(randomTrigger);
                yield return new WaitForSeconds(2.0f);
            }
        }
    }
}
