using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using WebRequest = Tordedex.Library.Web.WebRequest;

namespace GameTwo.Tests.Library
{
    public class WebRequestTests
    {
        /// <summary>Answers GET with "pong", POST with its body in upper case, anything else with 404.</summary>
        private static string StartServer(HttpListener listener)
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            var prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    var request = ctx.Request;
                    var body = new StreamReader(request.InputStream).ReadToEnd();
                    var answer = request.Url.AbsolutePath != "/echo" ? "not here" : request.HttpMethod == "POST" ? body.ToUpperInvariant() : "pong";
                    ctx.Response.StatusCode = request.Url.AbsolutePath == "/echo" ? 200 : 404;
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            return prefix;
        }

        private static (bool succeeded, WebRequest request) Send(string url, string method, string body)
        {
            var done = new ManualResetEventSlim();
            var succeeded = false;
            var request = new WebRequest(url) { Method = method };
            request.Succeeded += (sender, args) => { succeeded = true; done.Set(); };
            request.Failed += (sender, args) => done.Set();
            if (body == null) request.Send(); else request.Send(body);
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

                var missing = Send(prefix + "nowhere", WebRequest.METHOD_GET, null);
                Assert.False(missing.succeeded);
                Assert.Equal(HttpStatusCode.NotFound, missing.request.Response.HttpStatus);
                Assert.Equal("not here", missing.request.Response.Body);
            }
        }
    }
}
