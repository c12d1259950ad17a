/*
 * Opens the first connection of a download to learn about the file before any data is fetched. It
 * builds a request for the adapter's discovery URL, configures it, lets the adapter negotiate,
 * writes a POST form if needed, logs the request with the password masked, and reads the response
 * headers. An absolute Location on another scheme is stored as RedirectUrl; otherwise the adapter
 * analyses the response and decides the restart flag and the download URL. Any failure is logged
 * and yields null.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using DWLManager.Core.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;
using DWLManager.Startup.ExceptionHandling;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    public sealed class HttpServerConnection : DownloadTask, IServerConnection
    {
        private const string CONTENT_TYPE = "application/x-www-form-urlencoded";

        public HttpServerConnection(IDownloadProcess process)
            : base(process)
        {
        }

        private string _base64Password;

        #region Public methods

        public IConnectionInformation EstablishConnection()
        {
            try
            {
                // The request method comes from the adapter, so discovery may use GET or POST.
                return InternalEstablishConnection(Process.Adapter.DiscoveryMethod);
            }
            catch (Exception exception)
            {
                ExceptionManager.Log(exception);
                Process.Log.AddEntry(LogEntryType.Error, exception.Message);
                return null;
            }
        }
        #endregion

        private IConnectionInformation InternalEstablishConnection(string method)
        {
            HttpDownloadConfiguration configuration = new HttpDownloadConfiguration(Process);

            HttpDownloadProtocol protocol = new HttpDownloadProtocol(Process);
            HttpDownloadRequest request = (HttpDownloadRequest)protocol.CreateRequest(Process.Adapter.DiscoveryUrl);

            configuration.ConfigureAll(request);
            // The adapter negotiates after the standard configuration, so its changes to the
            // request come last.
            Process.Adapter.Negotiate(request);

            HttpWebRequest httpWebRequest = request.Request;

            httpWebRequest.Method = method;
            // The form body goes in after Method is set, since GenerateForm checks the adapter's
            // discovery method and opens the request stream.
            GenerateForm(request);

            #region Print Request
            StringBuilder builder = new StringBuilder();

            // FirstOrDefault gives null when no HttpOptions exist, and reading ProtocolVersion
            // then throws.
            builder.AppendFormat(
                "HTTP {0} {1} {2}\r\n",
                ((HttpOptions)Properties.ProtocolOptions.FirstOrDefault(o => o is HttpOptions)).ProtocolVersion == HttpProtocolVersion.Http11 ? "1.1" : "1.0",
                httpWebRequest.Method,
                request.RequestUrl.LocalPath);


            if (request.Form != null)
            {
                builder.AppendFormat("Form: {0}\r\n", HidePassword(request.Form.ToString()));
            }

            // Logs the keep-alive value from the options before the next lines force it off.
            builder.AppendFormat(
                "Connection: {0}\r\n",
                httpWebRequest.KeepAlive ? "Keep-Alive" : "Close");


            if (httpWebRequest.Credentials != null && !string.IsNullOrEmpty(((Credentials)httpWebRequest.Credentials).UserName))
            {
                builder.AppendFormat("Authorization: {0}\r\n", HidePassword(((Credentials)httpWebRequest.Credentials).ToString()));
            }

            httpWebRequest.KeepAlive = false; // always force close connection

            foreach (string key in httpWebRequest.Headers.AllKeys)
            {
                string value = HidePassword(httpWebRequest.Headers[key] ?? string.Empty);
                builder.AppendFormat(
                    "{0}: {1}\r\n",
                    key, value);
            }

            builder.AppendFormat("Host: {0}\r\n", httpWebRequest.RequestUri.Host);

            Process.Log.AddEntry(new LogEntry(LogEntryType.Information, builder.ToString(), "Downloads.RequestDetails"));
            #endregion

            // GetResponse also hands back the error response of a failed request, so headers of
            // 4xx and 5xx replies are read and logged too.
            using (HttpWebResponse response = GetResponse(httpWebRequest))
            {
                Process.Log.AddEntry(LogEntryType.Success, "Downloads.ResponseAcquired", httpWebRequest.RequestUri.Host);
                HttpHeaders headers = HttpHeaders.Read(response.Headers);
                headers.Method = method;

                Process.Log.AddEntry(new LogEntry(LogEntryType.Information, headers.ResponseString, "Downloads.ResponseHeaders"));

                #region Downloads redirect

                Uri location = null;
                if (!string.IsNullOrEmpty(headers.Location) &&
                    Uri.TryCreate(headers.Location, UriKind.Absolute, out location) &&
                    string.Compare(location.Scheme, Properties.Url.Scheme, true) != 0)
                {
                    Process.Log.AddEntry(LogEntryType.Warning, "Downloads.ProtocolRedirection", location.Scheme.ToUpper());
                    Properties.RedirectUrl = location;
                }
                else
                {
                    AdapterResult result = Process.Adapter.Analyze(headers, new HttpDownloadResponse(response));

                    // Blocks until the adapter finishes when it works asynchronously, so its
                    // results below are ready.
                    if (!result.CompletedSynchroniously)
                        result.WaitHandle.WaitOne();

                    // The adapter's answer replaces the restart flag that a Location header set
                    // while reading the headers.
                    headers.NeedRestart = Process.Adapter.RequiresRestart;
                    // A null DownloadUrl from the adapter keeps the RedirectUrl already stored.
                    Properties.RedirectUrl = Process.Adapter.DownloadUrl ?? Properties.RedirectUrl;
                }
                #endregion
                return headers;
            }
        }

        private void GenerateForm(HttpDownloadRequest request)
        {
            HttpWebRequest httpWebRequest = request.Request;

            // Only a POST with a form gets a body; the form text is sent as UTF-8 with its byte
            // count as the content length.
            if (string.Compare(Process.Adapter.DiscoveryMethod, "POST", true) == 0 && request.Form != null)
            {
                httpWebRequest.ContentType = CONTENT_TYPE;
                string data = request.Form.ToString();
                byte[] buffer = Encoding.UTF8.GetBytes(data);
                httpWebRequest.ContentLength = buffer.Length;
                // Turning off Expect: 100-continue sends the body at once instead of waiting for
                // the server's interim reply.
                httpWebRequest.ServicePoint.Expect100Continue = false;

                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(buffer, 0, buffer.Length);
                }
            }
        }


        private string HidePassword(string value)
        {
            // The empty-password check matters because string.Replace throws on an empty search
            // string. Every occurrence of the password text is masked.
            if (value != null && Properties.Credentials != null && !string.IsNullOrEmpty(Properties.Credentials.Password))
            {
                return value.Replace(Properties.Credentials.Password, "********");
            }

            return value;
        }

        public string Base64Password
        {
            get
            {
                // Double-checked locking computes the value once, so a later change of password is
                // not reflected. The first read needs Credentials and its Password to be set.
                if (_base64Password == null)
                {
                    lock (SyncRoot)
                    {
                        if (_base64Password == null)
                        {
                            _base64Password =
                                Convert.ToBase64String(Encoding.UTF8.GetBytes(Properties.Credentials.Password));
                        }
                    }
                }

                return _base64Password;
            }
        }

        private HttpWebResponse GetResponse(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException exception)
            {
                // Only a WebException carrying a server response is turned into a result; failures
                // with no response, such as a failed connection, are rethrown.
                if (exception.Response != null)
                    return (HttpWebResponse)exception.Response;

                throw;
            }
        }
    }
}
