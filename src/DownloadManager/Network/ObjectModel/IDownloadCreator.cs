namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Creates the tasks of a protocol for a download.
    /// </summary>
    public interface IDownloadCreator
    {
        /// <summary>
        /// Gives the protocol's class for the task interface T, or null when it has none.
        /// </summary>
        T Create<T>(IDownloadProcess process) where T : class, IDownloadTask;
    }
}
