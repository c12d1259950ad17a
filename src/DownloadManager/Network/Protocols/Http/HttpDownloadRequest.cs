using System;
using DWLManager.DownloadManager.Network.ObjectModel;
using System.Net;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    /// <summary>
    /// Represents an Http download request.
    /// </summary>
    public sealed class HttpDownloadRequest : IDownloadRequest
    {
        #region IDownloadRequest Members

        /// <summary>
        /// The wrapped request is the object that ObtainResponse later sends.
        /// </summary>
        internal HttpDownloadRequest(HttpWebRequest request)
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

        #endregion

        #region Accessing members

        /// <summary>
        /// Gets the associated <see cref="HttpForm"/>
        /// </summary>
        public HttpForm Form { get; set; }

        /// <summary>
        /// Assigned only in the constructor, so the wrapped request stays the same for the life of
        /// this object.
        /// </summary>
        public HttpWebRequest Request { get; private set; }

        #endregion
    }
}
