using DWLManager.Logging;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Watches the secure connections of a download and writes what it sees to its log.
    /// </summary>
    public interface IServicePointHandler
    {
        void Subscribe(ILog log);

        void Unsubscribe();
    }
}
