/*
 * Applies a download's settings to an HttpWebRequest. ConfigureAll runs Configure, Authorize and
 * Negotiate in that order: Configure sets proxy, timeouts, redirects, protocol version, keep-alive
 * and the agent and referer headers from the HttpOptions found among the protocol options;
 * Authorize attaches credentials; Negotiate raises the connection limit. PrepareForDownload adds a
 * Range header when a segment resumes or starts past byte 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;
using System.Net;
using System.Reflection;
using Environment = System.Environment;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    public sealed class HttpDownloadConfiguration : DownloadConfiguration
    {
        private const string UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; DWLManager; {0}; CLR {1})";

        public HttpDownloadConfiguration(IDownloadProcess process)
            : base(process)
        {
        }

        #region Public methods
        public void ConfigureAll(IDownloadRequest request)
        {
            Configure(request);
            Authorize(request);
            Negotiate(request);
        }

        public override void Configure(IDownloadRequest request)
        {
            base.Configure(request);
            HttpWebRequest httpWebRequest = ((HttpDownloadRequest)request).Request;

            List<Options> options = Process.Properties.ProtocolOptions;
            // First throws InvalidOperationException if no HttpOptions is among the protocol
            // options.
            HttpOptions httpOptions = (HttpOptions)options.First(o => o is HttpOptions); 

            ConfigureProxy(httpWebRequest);

            // The same general timeout value limits both waiting for the response and each read or
            // write on the stream.
            httpWebRequest.Timeout = (int)Process.Properties.GeneralOptions.Timeout;
            httpWebRequest.ReadWriteTimeout = (int)Properties.GeneralOptions.Timeout;
            httpWebRequest.AllowAutoRedirect = httpOptions.AllowAutoRedirect;

            // Zero or less keeps the request's own default redirection limit.
            if (httpOptions.MaximumRedirections > 0)
            {
                httpWebRequest.MaximumAutomaticRedirections = httpOptions.MaximumRedirections;
            }

            // Any version other than Http11 falls back to HTTP 1.0.
            httpWebRequest.ProtocolVersion = httpOptions.ProtocolVersion == HttpProtocolVersion.Http11 ? HttpVersion.Version11 : HttpVersion.Version10;
            httpWebRequest.KeepAlive = httpOptions.KeepAlive;
            // ToString(3) keeps three parts of the runtime version, such as "4.0.30319".
            httpWebRequest.UserAgent = string.Format(UserAgent, Environment.OSVersion.VersionString, Environment.Version.ToString(3));
            httpWebRequest.Referer = Process.Adapter.DiscoveryUrl.ToString();
            httpWebRequest.Accept = "*/*";
        }

        public override void Authorize(IDownloadRequest request)
        {
            // Credentials are attached only when a user name is given; otherwise the request keeps
            // what it had.
            if (Properties.Credentials != null && !string.IsNullOrEmpty(Properties.Credentials.UserName))
            {
                HttpWebRequest httpWebRequest = ((HttpDownloadRequest)request).Request;
                httpWebRequest.Credentials = Properties.Credentials;
            }
        }

        public override void Negotiate(IDownloadRequest request)
        {
            HttpWebRequest httpWebRequest = ((HttpDownloadRequest)request).Request;

            // For example, 4 download connections give a limit of 400. The limit is set on the
            // ServicePoint, which HttpWebRequest shares between requests to the same host.
            httpWebRequest.ServicePoint.ConnectionLimit = (int)Properties.GeneralOptions.MaximumDownloadConnections * 100;
        }

        public override void PrepareForDownload(IDownloadRequest request, Segment segment)
        {
            // No Range header is sent when the server does not support ranges or the segment
            // starts at byte 0 with nothing read, so the whole body is requested.
            if (Process.ConnectionInformation != null && Process.ConnectionInformation.SupportRanges &&
                segment.Offset + segment.Read > 0)
            {
                // The end value is the absolute last byte of the segment, since HTTP ranges are
                // inclusive. For example, offset 1000, read 200 and length 500 ask for bytes 1200
                // to 1499.
                SetRange(request, segment.Offset + segment.Read, segment.Offset + segment.Length - 1);
                // A segment that starts past byte 0 but has read nothing is not logged as a
                // resume.
                if (segment.Read > 0)
                    Process.Log.AddEntry(
                        LogEntryType.Information,
                        "Downloads.SegmentResumeFrom",
                        segment.Id,
                        segment.Offset + segment.Read);
            }
        }
        #endregion

        private void SetRange(IDownloadRequest request, long offset, long end)
        {
            HttpWebRequest httpWebRequest = ((HttpDownloadRequest)request).Request;

            // The public overload with long bounds, which Mono has too.
            httpWebRequest.AddRange(offset, end);
        }
    }
}
