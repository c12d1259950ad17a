using System.Runtime.InteropServices;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// The first request of a download, which finds out about the file.
    /// </summary>
    [Guid("5b0e1c8a-3f0d-4c57-9a53-1e8f6d2c7a04")]
    public interface IServerConnection : IDownloadTask
    {
        /// <summary>
        /// Gives null when the server could not be reached.
        /// </summary>
        IConnectionInformation EstablishConnection();
    }
}
