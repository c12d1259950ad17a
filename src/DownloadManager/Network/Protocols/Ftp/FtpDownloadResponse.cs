using System;
using System.Net;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Represents an FTP download response.
    /// </summary>
    public sealed class FtpDownloadResponse : IDownloadResponse
    {
        internal FtpDownloadResponse(FtpWebResponse response)
        {
            Response = response;
        }

        /// <summary>
        /// Reports the response url.
        /// </summary>
        public Uri ResponseUrl
        {
            get { return Response.ResponseUri; }
        }

        /// <summary>
        /// Gets the ftp response.
        /// </summary>
        internal FtpWebResponse Response { get; private set; }

        /// <summary>
        /// Closes this instance and releases all associated resources.
        /// </summary>
        public void Dispose()
        {
            // Clearing the reference after Close makes a second Dispose do nothing.
            if (Response != null)
            {
                Response.Close();
                Response = null;
            }
        }
    }
}
