namespace DWLManager.Core.Network
{
    /// <summary>
    /// Indicates what kind of size value should be displayed.
    /// </summary>
    public enum SizeFormat
    {
        /// <summary>
        /// Indicates the value to be prepared as a regular size value.
        /// </summary>
        Regular = 0,

        /// <summary>
        /// Indicates to honor 'B/s'.
        /// </summary>
        Speed = 1
    }

    /// <summary>
    /// Specifies the maximum size value measure.
    /// </summary>
    public enum SizeMeasure
    {
        /// <summary>
        /// Specifies maximum size to display in Bytes (B).
        /// </summary>
        Bytes = 0,

        /// <summary>
        /// Specifies maximum size to display in Kilobytes (KB).
        /// </summary>
        KiloBytes = 1,

        /// <summary>
        /// Specifies maximum size to display in Megabytes (MB).
        /// </summary>
        MegaBytes = 2,

        /// <summary>
        /// Specifies maximum size to display in Gigabytes (GB).
        /// </summary>
        GigaBytes = 3
    }
}
