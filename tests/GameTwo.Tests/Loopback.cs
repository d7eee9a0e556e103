/*
 * Starts an HttpListener on a free loopback port and serves it from a background task until the
 * listener stops. The port comes from binding a TcpListener to port 0 and releasing it again
 * before the HttpListener claims the port. For each request, the body is read to the end and
 * passed with the request to answer. The returned status and UTF-8 text form the response, with
 * optional headers set before the body is written.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameTwo.Tests
{
    internal static class Loopback
    {
        /// <summary>Starts the listener on 127.0.0.1 and a free port, answering each request (with its body) by status and text, and headers
        /// where given; returns the prefix, ending in "/".</summary>
        public static string Start(HttpListener listener, Func<HttpListenerRequest, string, (int status, string text)> answer,
            Action<HttpListenerRequest, HttpListenerResponse> headers = null)
        {
            // Port 0 lets the system pick a free port, read back from LocalEndpoint.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var prefix = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
            socket.Stop();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once the listener is closed, which ends the serving task.
                    try { ctx = listener.GetContext(); } catch (Exception) { return; }
                    var reply = answer(ctx.Request, new StreamReader(ctx.Request.InputStream).ReadToEnd());
                    ctx.Response.StatusCode = reply.status;
                    // Headers are added before the body is written, while the response can still
                    // take them.
                    headers?.Invoke(ctx.Request, ctx.Response);
                    var bytes = Encoding.UTF8.GetBytes(reply.text);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing the response sends it to the client and frees the context for the
                    // next request.
                    ctx.Response.Close();
                }
            });
            return prefix;
        }
    }
}
