using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// What the discovery commands sent to an FTP server found out about the file.
    /// </summary>
    public sealed class FtpConnectionInformation : ConnectionInformation
    {
        internal FtpConnectionInformation()
        {
        }

        /// <summary>
        /// Records the server's answers for the download log.
        /// </summary>
        internal void SetResponseString(string value)
        {
            ResponseString = value;
        }
    }
}
