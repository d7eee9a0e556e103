/*
 * Drives a GameStateContextMachine through start, end and restart triggers, and checks the order
 * of the state messages it logs through Host.LogWritten. A second StartGame while the game runs
 * must be refused, and EndGame followed by StartGame must both be accepted.
 */
using System;
using System.Collections.Generic;
using Priletro.Games.GameTwo.Shared.Utils.StateMachine.Examples;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace GameTwo.Tests.Game
{
    [Collection("Engine")]
    public class StateMachineTests
    {
        [Fact]
        public void TriggersFollowTheConfiguredTransitionsIntoTheStatesMappedByStateFor()
        {
            var said = new List<string>();
            // Keeps just the lines starting with "Msg Nr.", cut to the text after the first ": ".
            // For example, "Msg Nr. 3: tick" is recorded as "tick".
            Action<LogType, string> listen = (type, message) => { if (message.StartsWith("Msg Nr.")) said.Add(message.Substring(message.IndexOf(": ") + 2)); };
            Host.LogWritten += listen;
            try
            {
                var machine = new GameStateContextMachine(new GameContext(), "test");
                machine.StartStateMachine();
                // The args carry the message "tick" and WaitingFrames 2, and the expected list
                // shows two ticks over the three Execute calls that follow.
                Assert.True(machine.Trigger(GameContextTrigger.StartGame, new RunningContextTriggerArgs { PringMsg = "tick", WaitingFrames = 2 }));
                machine.Execute();
                machine.Execute();
                machine.Execute();
                Assert.False(machine.Trigger(GameContextTrigger.StartGame));
                Assert.True(machine.Trigger(GameContextTrigger.EndGame));
                Assert.True(machine.Trigger(GameContextTrigger.StartGame));
            }
            finally
            {
                // Unsubscribing in finally keeps this handler from hearing later tests in the
                // Engine collection, even when an assertion throws.
                Host.LogWritten -= listen;
            }

            Assert.Equal(new[] { "Initializing Game..", "Game has started.", "tick", "tick", "Game has ended.", "..cleaning stuff..", "Initializing Game.." }, said);
        }
    }
}
