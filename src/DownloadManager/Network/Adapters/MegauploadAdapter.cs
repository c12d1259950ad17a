using System;

using DWLManager.DownloadManager.Network.Protocols.Http;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Adapters
{
    /// <summary>
    /// Implements support for obtaining files from megaupload...
    /// </summary>
    public sealed class MegauploadAdapter : HttpDownloadAdapter
    {
        /// <summary>
        /// Creates an instance of the <see cref="MegauploadAdapter"/> class.
        /// </summary>
        public MegauploadAdapter()
        {
        }

        /// <summary>
        /// Analyzes the response..
        /// </summary>
        /// <param name="header">The http headers.</param>
        /// <param name="response">The response.</param>
        protected override AdapterResult InternalAnalyze(HttpHeaders header, HttpDownloadResponse response)
        {
            // Nothing is read from the response; the adapter only affects the connection count.
            return AdapterResult.Default;
        }

        /// <summary>
        /// Analyzes the request before it is sent to the server.
        /// </summary>
        /// <param name="request">The http request.</param>
        /// <returns>A value indicating the result of the analysis.</returns>
        protected override AdapterResult InternalNegotiate(HttpDownloadRequest request)
        {
            // negotiations do not require any analysis related to this adapter 
            // since all required information is provided via the discovery method...
            return AdapterResult.Default;
        }

        /// <summary>
        /// Gets the adapter's perfered discovery method...
        /// </summary>
        public override String DiscoveryMethod
        {
            get
            {
                // GET is always used for discovery, even when a URL is already known.
                return "GET";
            }
        }

        /// <summary>
        /// Gets the maximum connections allowed by the adapter...
        /// </summary>
        /// <remarks>
        /// If this property returns null there is no limit on the maximum number of allowed connections.
        /// </remarks>
        public override Int32? MaximumConnections
        {
            get 
            {
                // Credentials with a user name lift the limit (null); with no credentials or an
                // empty user name each download is kept to one connection.
                return (Process.Properties.Credentials != null && !String.IsNullOrEmpty(Process.Properties.Credentials.UserName)) ? null : new Int32?(1);
            }
        }
    }
}
