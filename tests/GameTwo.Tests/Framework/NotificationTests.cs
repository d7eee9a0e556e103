/*
 * Checks that a note sent to the test context reaches a command declared with CommandInterest and
 * a method declared with DelegateInterest, and that the interests added by hand run in the order
 * added. PingCommand records into a static list shared across instances and tests, while
 * DelegateListener records into its own list and stops receiving once disposed.
 */
using System.Collections.Generic;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;
using Xunit;

namespace GameTwo.Tests.Framework
{
    public class TestNotification : AbstractNotification
    {
        /// <summary>
        /// The sender is always null for these notes.
        /// </summary>
        public TestNotification(object noteType, object data = null) : base(null, noteType, data) { }
    }

    [CommandInterest(TestNote.Ping, TestContextIdentifier.Test)]
    public class PingCommand : AbstractCommand<TestContext, TestContextIdentifier, object>
    {
        /// <summary>
        /// Static, so it can collect from any instance the context creates; the test only checks
        /// that it contains a value.
        /// </summary>
        public static readonly List<object> Received = new List<object>();

        public PingCommand(TestContext context) : base(context) { }

        public override void Execute(INotification note)
        {
            if (ValidateIsExecuting(note)) return;
            Received.Add(InitSettings);
            OnExecuted();
        }
    }

    public class DelegateListener : AbstractCommand<TestContext, TestContextIdentifier, object>
    {
        public readonly List<object> Received = new List<object>();

        public DelegateListener(TestContext context) : base(context) { }

        [DelegateInterest(TestNote.Ping)]
        private void OnPing(INotification note)
        {
            Received.Add(note.Data);
        }
    }

    public class NotificationTests
    {
        [Fact]
        public void NoteReachesCommandInterestAndDelegateInterest()
        {
            var context = new TestContext().Initialize<object>(null);
            var listener = new DelegateListener(context);
            // The listener gets notes only after it is initialized.
            listener.Initialize(null);

            context.Notify(new TestNotification(TestNote.Ping, "hello"));

            Assert.Contains("hello", PingCommand.Received);
            // The attributed method receives the note's data.
            Assert.Equal(new object[] { "hello" }, listener.Received);

            listener.Dispose();
            context.Notify(new TestNotification(TestNote.Ping, "again"));
            // After Dispose the second note is not received, so the list still holds one entry.
            Assert.Single(listener.Received);
        }

        [Fact]
        public void TriggerAndSynchronousInterestsCallTheirTarget()
        {
            var context = new TestContext().Initialize<object>(null);
            var calls = new List<string>();
            context.Add(new Interest<TestContext>(TestNote.Macro, context, InterestType.AsTrigger, (INotification n) => calls.Add("trigger")));
            context.Add(new Interest<TestContext>(TestNote.Macro, context, InterestType.ExecuteSynchronous, (INotification n) => calls.Add("sync")));
            context.Add(new Interest<TestContext>(TestNote.Macro, context, n => calls.Add("delegate")));

            context.Notify(new TestNotification(TestNote.Macro));

            // The trigger, synchronous and delegate interests run in the order they were added.
            Assert.Equal(new[] { "trigger", "sync", "delegate" }, calls);
        }
    }
}
