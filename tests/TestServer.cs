/*
 * Runs an HTTP listener on a free loopback port for tests. A background thread accepts requests
 * and queues each one to the thread pool, where it is recorded and passed to the constructor's
 * handler; a false return from the handler becomes a 404. Handlers can answer with SendFile or
 * SendText, which honour a single byte range and an optional rate limit. Several workers add to
 * Requests at once, so readers should lock it as the server does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DWLManager.Tests
{
    /// <summary>
    /// An HTTP server on this machine for the engine tests. Downloads reach it directly, or with
    /// their proxy set to it for sites whose host the code names. Each request is recorded as
    /// "METHOD url range".
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerContext, bool> handler;

        public TestServer(Func<HttpListenerContext, bool> handler)
        {
            this.handler = handler;
            // A socket bound to port 0 lets the system pick a free port, and the socket is
            // released so that HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener.Prefixes.Add("http://+:" + Port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get; private set; }

        public List<string> Requests { get; } = new List<string>();

        public Uri Url(string path)
        {
            return new Uri("http://127.0.0.1:" + Port + path);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // GetContext throws once Dispose closes the listener, and returning here ends
                    // the accept thread.
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ =>
                {
                    lock (Requests)
                        Requests.Add(context.Request.HttpMethod + " " + context.Request.Url + " " + context.Request.Headers["Range"]);
                    try
                    {
                        if (!handler(context))
                            context.Response.StatusCode = 404;
                        // The handler writes the response, and closing it here sends it.
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                        // The client closed the connection.
                        context.Response.Abort();
                    }
                });
            }
        }

        /// <summary>
        /// Sends data, or the part a Range header asks for, at most bytesPerSecond when set.
        /// </summary>
        public static bool SendFile(HttpListenerContext context, byte[] data, bool ranges, int bytesPerSecond = 0)
        {
            var response = context.Response;
            long from = 0, to = data.Length - 1;
            string range = context.Request.Headers["Range"];
            if (ranges)
                response.AddHeader("Accept-Ranges", "bytes");
            if (ranges && range != null && range.StartsWith("bytes="))
            {
                // For example, "bytes=100-199" on 1000 bytes gives from 100 and to 199, with a 206
                // and "bytes 100-199/1000". "bytes=900-" keeps to at 999, and an end past the data
                // is clamped to it.
                string[] bounds = range.Substring(6).Split('-');
                from = long.Parse(bounds[0]);
                if (bounds[1].Length > 0)
                    to = Math.Min(to, long.Parse(bounds[1]));
                if (from > to)
                {
                    // A start beyond the last byte gets 416 with no body.
                    response.StatusCode = 416;
                    return true;
                }
                response.StatusCode = 206;
                response.AddHeader("Content-Range", "bytes " + from + "-" + to + "/" + data.Length);
            }

            response.ContentLength64 = to - from + 1;
            // HEAD receives the length but no body.
            if (context.Request.HttpMethod == "HEAD")
                return true;

            using (Stream stream = response.OutputStream)
            {
                // With a limit, a tenth of the rate is written every 100 ms; for example, 50000
                // bytes per second gives 5000-byte chunks.
                int chunk = bytesPerSecond > 0 ? bytesPerSecond / 10 : 65536;
                for (long offset = from; offset <= to; offset += chunk)
                {
                    stream.Write(data, (int)offset, (int)Math.Min(chunk, to - offset + 1));
                    if (bytesPerSecond > 0)
                        Thread.Sleep(100);
                }
            }
            return true;
        }

        public static bool SendText(HttpListenerContext context, string text)
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "text/html";
            // Ranges are off, so text always goes out whole with status 200.
            return SendFile(context, data, false);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
