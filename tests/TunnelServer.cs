/*
 * Runs a minimal HTTP proxy on a free loopback port. A background thread accepts TCP connections
 * and serves each one on the thread pool, reading request after request on the same connection. A
 * CONNECT request switches the connection to server-side TLS with the certificate loaded at
 * construction. Later path-only targets on that connection are prefixed with the https host named
 * by the CONNECT. Each request's method, full URL, headers and body go to the handler, whose
 * status, extra header lines and body are written back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace DWLManager.Tests
{
    /// <summary>
    /// A proxy on this machine that answers plain requests and, after CONNECT, requests over TLS
    /// with a self-signed certificate (Data/server.pfx), for sites reached over HTTPS. Each
    /// request is recorded as "METHOD url".
    /// </summary>
    internal sealed class TunnelServer : IDisposable
    {
        /// <summary>
        /// Gets the status, extra header lines and body for a request's method, URL, headers and
        /// body.
        /// </summary>
        public delegate byte[] Handler(string method, string url, Dictionary<string, string> headers, string body, out int status, out string extraHeaders);

        /// <summary>
        /// Port 0 lets the system choose a port, and Port reads it back after Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Handler handler;
        private readonly X509Certificate2 certificate;

        public TunnelServer(Handler handler)
        {
            this.handler = handler;
            // The certificate file is looked up in a Data folder next to the test binaries.
            certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "server.pfx"), "test");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public List<string> Requests { get; } = new List<string>();

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // AcceptTcpClient throws after Dispose stops the listener, which ends this
                    // loop.
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        using (client)
                        {
                            Stream stream = client.GetStream();
                            // The host stays null until a CONNECT arrives, then applies to every
                            // later request on this connection.
                            string host = null;
                            while (true)
                            {
                                // Header names are compared case-insensitively, so
                                // "content-length" also finds the body length.
                                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                                string[] line = ReadHead(stream, headers);
                                // A null result means the stream ended or sent an empty request
                                // line, and the connection is closed.
                                if (line == null)
                                    return;
                                if (line[0] == "CONNECT")
                                {
                                    host = "https://" + line[1].Split(':')[0];
                                    Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n");
                                    var ssl = new SslStream(stream);
                                    // No client certificate is requested and revocation is not
                                    // checked; TLS 1.2 and 1.0 are accepted.
                                    ssl.AuthenticateAsServer(certificate, false, System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls, false);
                                    stream = ssl;
                                    // The next request is read from the decrypted stream.
                                    continue;
                                }

                                string length;
                                // The body length comes only from Content-Length; without that
                                // header the body is taken as empty.
                                byte[] content = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                                // Read can return fewer bytes than asked, so the loop runs until
                                // the whole body has arrived.
                                for (int read = 0; read < content.Length; )
                                    read += stream.Read(content, read, content.Length - read);

                                string url = host != null && line[1].StartsWith("/") ? host + line[1] : line[1];
                                lock (Requests)
                                    Requests.Add(line[0] + " " + url);

                                int status;
                                string extra;
                                byte[] body = handler(line[0], url, headers, Encoding.UTF8.GetString(content), out status, out extra);
                                // Each extra header line must end with "\r\n", and an empty string
                                // adds none. Content-Length carries the body size even for HEAD,
                                // which sends no body.
                                Write(stream, "HTTP/1.1 " + status + " X\r\nContent-Length: " + body.Length + "\r\n" + extra + "\r\n");
                                if (line[0] != "HEAD")
                                    stream.Write(body, 0, body.Length);
                                // Flushing pushes the whole response out before the loop blocks on
                                // the next request.
                                stream.Flush();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The client went away.
                    }
                });
            }
        }

        /// <summary>
        /// Returns the request line split on spaces (method, target, version) and fills in the
        /// headers. It returns null when the first line is empty.
        /// </summary>
        private static string[] ReadHead(Stream stream, Dictionary<string, string> headers)
        {
            string first = ReadLine(stream);
            if (string.IsNullOrEmpty(first))
                return null;
            for (string line = ReadLine(stream); !string.IsNullOrEmpty(line); line = ReadLine(stream))
            {
                int colon = line.IndexOf(':');
                headers[line.Substring(0, colon)] = line.Substring(colon + 1).Trim();
            }
            return first.Split(' ');
        }

        private static string ReadLine(Stream stream)
        {
            var text = new StringBuilder();
            // Reads byte by byte up to a line feed, dropping carriage returns and taking each byte
            // as one character. An empty string comes back at end of stream.
            for (int b = stream.ReadByte(); b != -1 && b != '\n'; b = stream.ReadByte())
                if (b != '\r')
                    text.Append((char)b);
            return text.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] data = Encoding.ASCII.GetBytes(text);
            stream.Write(data, 0, data.Length);
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
