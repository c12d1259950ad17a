using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// How the features of an FTP server are found: with FEAT, or not at all.
    /// </summary>
    public enum FtpDiscovery
    {
        /// <summary>
        /// Indicates the value is 'Feat'.
        /// </summary>
        [EnumName("FtpDiscovery.Feat")]
        Feat = 0,

        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        [EnumName("FtpDiscovery.None")]
        None = 1
    }

    /// <summary>
    /// How many connections an FTP download opens: as the download allows, or one.
    /// </summary>
    public enum FtpForceConnectionsMode
    {
        /// <summary>
        /// Indicates the value is 'Default'.
        /// </summary>
        [EnumName("FtpForceConnectionsMode.Default")]
        Default = 0,

        /// <summary>
        /// Indicates the value is 'SingleConnection'.
        /// </summary>
        [EnumName("FtpForceConnectionsMode.SingleConnection")]
        SingleConnection = 1
    }
}
