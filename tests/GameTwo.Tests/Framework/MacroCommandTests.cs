/*
 * Runs a macro command over four steps and checks the order, the veto and the waiting for an
 * asynchronous step. StepCommand hands each run to a delegate that finishes at once or keeps the
 * command pending. RecordingMacro logs each finished step and its own end, skips any step named
 * "vetoed" and raises Executed when it finishes.
 */
using System;
using System.Collections.Generic;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Xunit;

namespace GameTwo.Tests.Framework
{
    public class StepCommand : AbstractCommand<TestContext, TestContextIdentifier, object>
    {
        public Action<StepCommand> Run;

        public StepCommand(TestContext context, string name) : base(context, name) { }

        public override void Execute(INotification note)
        {
            // Returns without running when ValidateIsExecuting reports true for this note.
            if (ValidateIsExecuting(note)) return;
            Run(this);
        }

        /// <summary>
        /// Lets the test end the step at a time of its choosing.
        /// </summary>
        public void Finish() { OnExecuted(); }
    }

    public class RecordingMacro : MacroCommand<TestContext, TestContextIdentifier, object>
    {
        public readonly List<string> Log = new List<string>();

        public RecordingMacro(TestContext context, ICommand<TestContext, TestContextIdentifier, object>[] commands) : base(context, commands) { }

        protected override void SubCommandExecuted(ICommand<TestContext, TestContextIdentifier, object> command) { Log.Add("done " + command.Name); }

        protected override bool ValidateNext(ICommand<TestContext, TestContextIdentifier, object> command) { return command.Name != "vetoed"; }

        /// <summary>
        /// OnExecuted here raises the macro's own Executed event after the log entry.
        /// </summary>
        protected override void Finished() { Log.Add("finished"); OnExecuted(); }
    }

    public class MacroCommandTests
    {
        [Fact]
        public void RunsQueueInOrderWaitingForEachAndSkippingVetoed()
        {
            var context = new TestContext().Initialize<object>(null);
            StepCommand pending = null;
            // A step named "async" is stored as pending and left unfinished; every other step
            // finishes during its own run.
            Func<string, StepCommand> step = name => new StepCommand(context, name) { Run = c => { if (c.Name == "async") pending = c; else c.Finish(); } };
            var macro = new RecordingMacro(context, new ICommand<TestContext, TestContextIdentifier, object>[] { step("first"), step("vetoed"), step("async"), step("last") });
            var executed = 0;
            macro.Executed += c => executed++;

            macro.Execute(new TestNotification(TestNote.Macro));

            // The vetoed step is skipped without a log entry, and the macro halts on the async
            // step.
            Assert.Equal(new[] { "done first" }, macro.Log);
            Assert.True(macro.IsExecuting);

            pending.Finish();
            // The second Finish is a duplicate; it must add no log entry and no second Executed.
            pending.Finish();

            Assert.Equal(new[] { "done first", "done async", "done last", "finished" }, macro.Log);
            Assert.Equal(1, executed);
            Assert.False(macro.IsExecuting);
        }
    }
}
