/*
 * Sends requests through the backend service to a loopback listener and checks when and where the
 * handlers run, and what the login logs. SendAndWait blocks until a request succeeds or fails. The
 * recorded handlers stay queued until the main context executes them synchronized on the test
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace GameTwo.Tests.Game
{
    [Collection("Engine")]
    public class BackendServiceTests
    {
        private static void SendAndWait(RequestState state)
        {
            var done = new ManualResetEventSlim();
            state.Request.Succeeded += (sender, args) => done.Set();
            state.Request.Failed += (sender, args) => done.Set();
            state.Send();
            // Either outcome releases the wait; more than 10 seconds without one fails the test.
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void SucceededAndFailedHandlersRunOnTheMainThreadWhenTheContextExecutesSynchronized()
        {
            Host.Reset();
            var main = new GameObject("Main").AddComponent<MainComponent>();
            var mainThread = Environment.CurrentManagedThreadId;
            var calls = new List<string>();
            Func<string, RequestStateHandlerProxy> record = outcome => (state, args) =>
                calls.Add(outcome + " " + state.RequestId + " " + (int)args.Response.HttpStatus + (Environment.CurrentManagedThreadId == mainThread ? "" : " off main thread"));

            using (var listener = new HttpListener())
            {
                // Only the ping path succeeds; every other path gets 500.
                main.ProjectInformation.URL = Loopback.Start(listener, (request, body) => request.Url.AbsolutePath == "/v1/auth/ping" ? (200, "{}") : (500, "down")).TrimEnd('/');

                SendAndWait(BackendService.GetInstance().Ping().Succeeded(record("succeeded")).Failed(record("failed")));
                SendAndWait(BackendService.GetInstance().LoadGame("game").Succeeded(record("succeeded")).Failed(record("failed")));
                // Both requests are finished, but no handler has run yet.
                Assert.Empty(calls);

                main.Context.ExecuteSynchronized();
                // ExecuteSynchronized runs the queued handlers in send order, on the test thread.
                Assert.Equal(new[] { "succeeded Ping 200", "failed Games 500" }, calls);
            }
        }

        [Fact]
        public void TheLoginIsLoggedWithoutItsPassword()
        {
            Host.Reset();
            new GameObject("Main").AddComponent<MainComponent>().ProjectInformation.URL = "http://127.0.0.1:9";
            var log = new List<string>();
            Action<LogType, string> record = (type, message) => log.Add(message);
            Host.LogWritten += record;
            // No listener answers at this URL, so only the log lines written while sending are
            // checked.
            try { BackendService.GetInstance().Login("player", "s3cret&pw"); }
            finally { Host.LogWritten -= record; }
            // The login form appears twice in the log, with the password masked each time.
            Assert.Equal(2, log.Count(line => line.Contains("grant_type=password&username=player&password=***")));
            Assert.DoesNotContain(log, line => line.Contains("s3cret"));
        }
    }
}
