using System;

using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Provides information about events raised by the <see cref="DownloadQueueManager"/> 
    /// when operating on download processes...
    /// </summary>
    public sealed class DownloadEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of the <see cref="DownloadEventArgs"/> class.
        /// </summary>
        /// <param name="key">The unique identification of the process.</param>
        /// <param name="download">The download whose invoking the event...</param>
        public DownloadEventArgs(Guid key, DownloadProperties download)
        {
            // The key identifies the process, and download holds its properties at the time the
            // event is raised.
            this.Key = key;
            this.Download = download;
        }

        /// <summary>
        /// Gets the unique identication of the download process operating...
        /// </summary>
        public Guid Key { get; private set; }

        /// <summary>
        /// Gets the download object holding information about 
        /// the operating download process...
        /// </summary>
        public DownloadProperties Download { get; private set; }
    }
}
