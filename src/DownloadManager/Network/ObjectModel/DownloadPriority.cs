using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// The order downloads get connections in; a higher value comes first.
    /// </summary>
    public enum DownloadPriority
    {
        /// <summary>
        /// Indicates the value is 'Low'.
        /// </summary>
        [EnumName("DownloadPriority.Low")]
        Low = 0,

        /// <summary>
        /// Indicates the value is 'Normal'.
        /// </summary>
        [EnumName("DownloadPriority.Normal")]
        Normal = 1,

        /// <summary>
        /// Indicates the value is 'High'.
        /// </summary>
        [EnumName("DownloadPriority.High")]
        High = 2
    }
}
