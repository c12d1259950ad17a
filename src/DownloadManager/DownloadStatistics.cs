namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Counts of the running downloads and their connections, gathered on every pass of the
    /// queue.
    /// </summary>
    public sealed class DownloadStatistics
    {
        public int ActiveDownloadsAll { get; set; }

        public int ActiveConnectionsAll { get; set; }

        public int ActiveDownloadsHighPriority { get; set; }

        public int ActiveConnectionsHighPriority { get; set; }

        public int ActiveDownloadsNormalPriority { get; set; }

        public int ActiveConnectionsNormalPriority { get; set; }

        public int ActiveDownloadsLowPriority { get; set; }

        public int ActiveConnectionsLowPriority { get; set; }

        public int SingleConnectionDownloads { get; set; }

        public int MultipleConnectionsDownloads { get; set; }

        /// <summary>
        /// The highest priority among the running downloads, as a number.
        /// </summary>
        public int MaxPriority { get; set; }

        public void Clear()
        {
            ActiveDownloadsAll = ActiveConnectionsAll = 0;
            ActiveDownloadsHighPriority = ActiveConnectionsHighPriority = 0;
            ActiveDownloadsNormalPriority = ActiveConnectionsNormalPriority = 0;
            ActiveDownloadsLowPriority = ActiveConnectionsLowPriority = 0;
            SingleConnectionDownloads = MultipleConnectionsDownloads = 0;
            MaxPriority = 0;
        }
    }
}
