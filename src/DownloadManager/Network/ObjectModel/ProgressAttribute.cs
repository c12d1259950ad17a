namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// What a progress indicator is told has changed.
    /// </summary>
    public enum ProgressAttribute
    {
        /// <summary>
        /// Indicates the value is 'Status'.
        /// </summary>
        Status = 0,

        /// <summary>
        /// Indicates the value is 'Priority'.
        /// </summary>
        Priority = 1,

        /// <summary>
        /// Indicates the value is 'DownloadDisplay'.
        /// </summary>
        DownloadDisplay = 2,

        /// <summary>
        /// Indicates the value is 'Connections'.
        /// </summary>
        Connections = 3
    }
}
