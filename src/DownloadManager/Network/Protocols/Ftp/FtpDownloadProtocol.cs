using System;
using System.Net;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Represents an FTP download class.
    /// </summary>
    public sealed class FtpDownloadProtocol : DownloadTask, IDownloadProtocol
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FtpDownloadProtocol"/> class.
        /// </summary>
        /// <param name="process">The owner <see cref="IDownloadProcess"/>.</param>
        public FtpDownloadProtocol(IDownloadProcess process)
            : base(process)
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="IDownloadRequest"/> class.
        /// </summary>
        /// <param name="url">The requested url.</param>
        /// <returns>The request, or null when the url is not an ftp url.</returns>
        public IDownloadRequest CreateRequest(Uri url)
        {
            FtpWebRequest request = WebRequest.Create(url) as FtpWebRequest;
            if (request == null)
                return null;
            return new FtpDownloadRequest(request);
        }

        /// <summary>
        /// Obtains an instance of the download response.
        /// </summary>
        /// <param name="request">The associated <see cref="IDownloadRequest"/>.</param>
        /// <returns>The wrapped response; the caller must dispose it.</returns>
        public IDownloadResponse ObtainResponse(IDownloadRequest request)
        {
            FtpDownloadRequest req = request as FtpDownloadRequest;
            if (req == null)
                throw new NotSupportedException();
            // Server refusals, such as a failed login or a missing file, are thrown as
            // WebException.
            FtpWebResponse resp = (FtpWebResponse)req.Request.GetResponse();
            return new FtpDownloadResponse(resp);
        }
    }
}
