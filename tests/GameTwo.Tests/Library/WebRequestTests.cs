/*
 * Sends real requests through the library's WebRequest to a loopback HttpListener, and checks the
 * success flag, body and status for a GET, a POST and a 404. Send blocks on a ManualResetEventSlim
 * set by either Succeeded or Failed, so it returns once the request has finished and fails the
 * test after 10 seconds. A separate case checks that Abort raises Aborted.
 */
using System;
using System.Net;
using System.Threading;
using Xunit;
using WebRequest = Tordedex.Library.Web.WebRequest;

namespace GameTwo.Tests.Library
{
    public class WebRequestTests
    {
        /// <summary>Answers GET with "pong", POST with its body in upper case, anything else with 404.</summary>
        private static string StartServer(HttpListener listener)
        {
            // Only /echo answers 200. POST returns its body upper-cased, which shows that the body
            // reached the server.
            return Loopback.Start(listener, (request, body) => request.Url.AbsolutePath != "/echo" ? (404, "not here") : (200, request.HttpMethod == "POST" ? body.ToUpperInvariant() : "pong"));
        }

        private static (bool succeeded, WebRequest request) Send(string url, string method, string body)
        {
            var done = new ManualResetEventSlim();
            var succeeded = false;
            var request = new WebRequest(url) { Method = method };
            request.Succeeded += (sender, args) => { succeeded = true; done.Set(); };
            request.Failed += (sender, args) => done.Set();
            // A null body uses the overload without a body, as for GET.
            if (body == null) request.Send(); else request.Send(body);
            // The succeeded flag is read only after one of the two events has set done.
            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            return (succeeded, request);
        }

        [Fact]
        public void GetAndPostSucceedAndAnErrorStatusFails()
        {
            using (var listener = new HttpListener())
            {
                var prefix = StartServer(listener);

                var get = Send(prefix + "echo", WebRequest.METHOD_GET, null);
                Assert.True(get.succeeded);
                Assert.Equal("pong", get.request.Response.Body);
                Assert.Equal(HttpStatusCode.OK, get.request.Response.HttpStatus);

                var post = Send(prefix + "echo", WebRequest.METHOD_POST, "hello");
                Assert.True(post.succeeded);
                Assert.Equal("HELLO", post.request.Response.Body);

                // A 404 raises Failed, yet Response still holds the status and the server's body.
                var missing = Send(prefix + "nowhere", WebRequest.METHOD_GET, null);
                Assert.False(missing.succeeded);
                Assert.Equal(HttpStatusCode.NotFound, missing.request.Response.HttpStatus);
                Assert.Equal("not here", missing.request.Response.Body);
            }
        }

        [Fact]
        public void AbortNotifiesItsSubscribers()
        {
            var aborted = false;
            // No server is needed here: Abort is called before any Send and must still notify
            // subscribers.
            var request = new WebRequest("http://127.0.0.1/echo");
            request.Aborted += (sender, args) => aborted = true;

            request.Abort();

            Assert.True(aborted);
        }
    }
}
