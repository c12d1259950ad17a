using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// The state of a download; the values match those of FilterStatus.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// Indicates the value is 'Default'.
        /// </summary>
        [EnumName("DownloadStatus.Default")]
        Default = 0,

        /// <summary>
        /// Indicates the value is 'Started'.
        /// </summary>
        [EnumName("DownloadStatus.Started")]
        Started = 4,

        /// <summary>
        /// Indicates the value is 'Paused'.
        /// </summary>
        [EnumName("DownloadStatus.Paused")]
        Paused = 8,

        /// <summary>
        /// Indicates the value is 'Aborted'.
        /// </summary>
        [EnumName("DownloadStatus.Aborted")]
        Aborted = 16,

        /// <summary>
        /// Indicates the value is 'Failed'.
        /// </summary>
        [EnumName("DownloadStatus.Failed")]
        Failed = 32,

        /// <summary>
        /// Indicates the value is 'Finished'.
        /// </summary>
        [EnumName("DownloadStatus.Finished")]
        Finished = 64,

        /// <summary>
        /// Indicates the value is 'Removed'.
        /// </summary>
        [EnumName("DownloadStatus.Removed")]
        Removed = 128
    }
}
