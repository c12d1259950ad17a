using System;
using DWLManager.DownloadManager.Network.ObjectModel;
using System.Net;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    /// <summary>
    /// Represents an HTTP download class.
    /// </summary>
    public sealed class HttpDownloadProtocol : DownloadTask, IDownloadProtocol
    {
        #region IDownloadProtocol Members

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpDownloadProtocol"/> class.
        /// </summary>
        /// <param name="process">The owner <see cref="IDownloadProcess"/>.</param>
        public HttpDownloadProtocol(IDownloadProcess process)
            : base(process)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="IDownloadRequest"/> clas.
        /// </summary>
        /// <param name="url">The requested url.</param>
        /// <returns></returns>
        public IDownloadRequest CreateRequest(Uri url)
        {
            // WebRequest.Create picks the request class from the URL scheme. A scheme that is not
            // handled by HttpWebRequest gives another type, the cast yields null, and the caller
            // gets null instead of a request.
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            if (request == null)
                return null;
            return new HttpDownloadRequest(request);
        }

        /// <summary>
        /// Obtains an instance of the download response.
        /// </summary>
        /// <param name="request">The associated <see cref="IDownloadRequest"/>.</param>
        /// <returns></returns>
        public IDownloadResponse ObtainResponse(IDownloadRequest request)
        {
            // Only requests built by CreateRequest carry an HttpWebRequest, so any other
            // IDownloadRequest implementation is rejected.
            HttpDownloadRequest req = request as HttpDownloadRequest;
            if (req == null)
                throw new NotSupportedException();
            // Error statuses are thrown as WebException rather than returned. The caller owns the
            // wrapped response and must dispose it to release the connection.
            HttpWebResponse resp = (HttpWebResponse)req.Request.GetResponse();
            return new HttpDownloadResponse(resp);
        }

        #endregion
    }
}
