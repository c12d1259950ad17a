using System;
using DWLManager.DownloadManager.Network.ObjectModel;
using System.Net;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    /// <summary>
    /// Represents an Http Download response.
    /// </summary>
    public sealed class HttpDownloadResponse : IDownloadResponse
    {
        #region IDownloadResponse Members

        internal HttpDownloadResponse(HttpWebResponse response)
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

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes this instance and releases all associated resources.
        /// </summary>
        public void Dispose()
        {
            // Clearing the reference after Close makes a second Dispose do nothing. After
            // disposal, ResponseUrl throws because Response is null.
            if(Response != null)
            {
                Response.Close();
                Response = null;
            }
        }

        #endregion

        #region Accessing members
        /// <summary>
        /// Gets the http response.
        /// </summary>
        internal HttpWebResponse Response { get; private set; }

        #endregion
    }
}
