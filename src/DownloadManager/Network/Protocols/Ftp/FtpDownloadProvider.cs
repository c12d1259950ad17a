using System;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Defines the download provider for the FTP based downloads.
    /// </summary>
    public sealed class FtpDownloadProvider : IDownloadProvider
    {
        /// <summary>
        /// Scheme comparison ignores case, so "FTP" matches too; a null URL never matches.
        /// </summary>
        public bool Match(Uri url)
        {
            return (url != null) && String.Compare(url.Scheme, "ftp", true) == 0;
        }

        /// <summary>
        /// Gives a new creator of the FTP task classes.
        /// </summary>
        public IDownloadCreator ObtainCreator()
        {
            return new FtpDownloadCreator();
        }
    }
}
