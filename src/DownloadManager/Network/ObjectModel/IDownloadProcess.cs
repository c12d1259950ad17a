using System;
using DWLManager.DownloadManager.FileSystem;
using DWLManager.Logging;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// One download in the queue: it finds the file, splits it into segments and runs their
    /// connections.
    /// </summary>
    public interface IDownloadProcess
    {
        event EventHandler StatusChanged;

        void Initialize(Guid key, DownloadProperties properties, ILog log, IProgressIndicator indicator, IVirtualFileSystem fileSystem);

        DownloadProperties Properties { get; set; }

        int Position { get; set; }

        DownloadStatus Status { get; }

        Guid Key { get; }

        void Start();

        void Pause();

        void Abort();

        /// <summary>
        /// Puts the download back to Default, so the queue starts it in its turn.
        /// </summary>
        void Wait();

        /// <summary>
        /// Opens one more connection in the background; false when refused.
        /// </summary>
        bool AddConnection();

        /// <summary>
        /// Closes one connection in the background; false when refused.
        /// </summary>
        bool DropConnection();

        int ActiveConnectionsCount { get; }

        /// <summary>
        /// True while the download prepares or changes its connections.
        /// </summary>
        bool Busy { get; }

        int MaximumConnections { get; }

        DownloadPriority Priority { get; }

        ILog Log { get; }

        IConnectionInformation ConnectionInformation { get; }

        IDownloadAdapter Adapter { get; }

        IProgressIndicator Indicator { get; }
    }
}
