namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// What the first request of a download found out about the file.
    /// </summary>
    public interface IConnectionInformation
    {
        long ContentLength { get; }

        /// <summary>
        /// True when the download must be discovered again, as after a redirection.
        /// </summary>
        bool NeedRestart { get; }

        bool SupportRanges { get; }

        /// <summary>
        /// True when the size is not known in advance.
        /// </summary>
        bool ChunkedMode { get; }

        string FileName { get; }

        string ContentType { get; }
    }
}
