using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Core.Network
{
    /// <summary>
    /// Defines the timout value.
    /// </summary>
    public enum Timeout
    {
        /// <summary>
        /// Indicates the timeout tp be 1 second.
        /// </summary>
        [EnumName("Timeout.Sec1")]
        Sec1 = 1000,

        /// <summary>
        /// Indicates the timeout tp be 3 second.
        /// </summary>
        [EnumName("Timeout.Sec3")]
        Sec3 = 3000,

        /// <summary>
        /// Indicates the timeout tp be 5 second.
        /// </summary>
        [EnumName("Timeout.Sec5")]
        Sec5 = 5000,

        /// <summary>
        /// Indicates the timeout tp be 10 second.
        /// </summary>
        [EnumName("Timeout.Sec10")]
        Sec10 = 10000,

        /// <summary>
        /// Indicates the timeout tp be 20 second.
        /// </summary>
        [EnumName("Timeout.Sec20")]
        Sec20 = 20000,

        /// <summary>
        /// Indicates the timeout tp be 30 second.
        /// </summary>
        [EnumName("Timeout.Sec30")]
        Sec30 = 30000,

        /// <summary>
        /// Indicates the timeout tp be 1 minute.
        /// </summary>
        [EnumName("Timeout.Min1")]
        Min1 = 60000,

        /// <summary>
        /// Indicates the timeout tp be 2 minutes.
        /// </summary>
        [EnumName("Timeout.Min2")]
        Min2 = 120000,

        /// <summary>
        /// Indicates the timeout tp be 5 minutes.
        /// </summary>
        [EnumName("Timeout.Min5")]
        Min5 = 300000,

        /// <summary>
        /// Indicates the timeout tp be 10 minutes.
        /// </summary>
        [EnumName("Timeout.Min10")]
        Min10 = 600000
    }
}
