using System;
using System.Net;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Represents an FTP download request.
    /// </summary>
    public sealed class FtpDownloadRequest : IDownloadRequest
    {
        /// <summary>
        /// The wrapped request is the object that ObtainResponse later sends.
        /// </summary>
        internal FtpDownloadRequest(FtpWebRequest request)
        {
            Request = request;
        }

        /// <summary>
        /// Reports the url of the request.
        /// </summary>
        public Uri RequestUrl
        {
            get { return Request.RequestUri; }
        }

        /// <summary>
        /// Assigned only in the constructor, so the wrapped request stays the same for the life of
        /// this object.
        /// </summary>
        public FtpWebRequest Request { get; private set; }
    }
}
