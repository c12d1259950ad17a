using System;

using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Provides information about download process position changes.
    /// </summary>
    public sealed class DownloadPositionEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of the <see cref="DownloadPositionEventArgs"/> class.
        /// </summary>
        /// <param name="key">The unique identification of the process.</param>
        /// <param name="position">The new position of the download...</param>
        public DownloadPositionEventArgs(Guid key, Int32 position)
        {
            // The position is the new index of the process in the queue.
            this.Key = key;
            this.Position = position;
        }

        /// <summary>
        /// Gets the unique identication of the download process operating...
        /// </summary>
        public Guid Key { get; private set; }

        /// <summary>
        /// Gets the position of the operating download process...
        /// </summary>
        public Int32 Position { get; private set; }
    }
}
