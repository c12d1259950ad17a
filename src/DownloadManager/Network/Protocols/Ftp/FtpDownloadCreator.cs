using System;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Picks the FTP task class by comparing the requested interface type.
    /// </summary>
    public sealed class FtpDownloadCreator : IDownloadCreator
    {
        /// <summary>
        /// Gives the FTP class for the task interface T, or null when FTP has none.
        /// </summary>
        public T Create<T>(IDownloadProcess process) where T : class, IDownloadTask
        {
            Type type = typeof(T);

            if (type == typeof(IDownloadConfiguration))
                return new FtpDownloadConfiguration(process) as T;
            if (type == typeof(IServerConnection))
                return new FtpServerConnection(process) as T;
            if (type == typeof(IDownloadConnection))
                return new FtpDownloadConnection(process) as T;
            if (type == typeof(IDownloadProtocol))
                return new FtpDownloadProtocol(process) as T;

            // Returns null for any interface this protocol does not implement, so callers must
            // check the result.
            return null;
        }
    }
}
