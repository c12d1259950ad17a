using System.IO;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Reads one segment of a file from an FTP data connection.
    /// </summary>
    public sealed class FtpDownloadConnection : DownloadConnection
    {
        public FtpDownloadConnection(IDownloadProcess process)
            : base(process)
        {
        }

        /// <summary>
        /// The cast requires the response to be an FtpDownloadResponse; any other type throws
        /// InvalidCastException.
        /// </summary>
        protected override Stream ObtainResponseStream(IDownloadResponse response)
        {
            return ((FtpDownloadResponse)response).Response.GetResponseStream();
        }
    }
}
