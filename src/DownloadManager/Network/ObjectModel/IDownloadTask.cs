namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// A piece of work done for one download, created for it by a protocol's creator.
    /// </summary>
    public interface IDownloadTask
    {
        IDownloadProcess Process { get; }
    }
}
