using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// How requests reach the server: directly, through the default or the system proxy, or through a proxy of their own.
    /// </summary>
    public enum ProxyType
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        [EnumName("ProxyType.None")]
        None = 0,

        /// <summary>
        /// Indicates the value is 'Default'.
        /// </summary>
        [EnumName("ProxyType.Default")]
        Default = 1,

        /// <summary>
        /// Indicates the value is 'System'.
        /// </summary>
        [EnumName("ProxyType.System")]
        System = 2,

        /// <summary>
        /// Indicates the value is 'Custom'.
        /// </summary>
        [EnumName("ProxyType.Custom")]
        Custom = 3
    }
}
