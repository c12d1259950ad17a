/*
 * Wraps a byte count and renders it in the largest of four units, B to GB, dividing by 1024 per
 * step; the speed format only adds "/s" to that text.
 */
using System;
using System.Globalization;

namespace DWLManager.Core.Network
{
    /// <summary>
    /// A number of bytes that formats itself in the largest fitting unit, such as "1.5 MB".
    /// </summary>
    public struct DataSize
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB" };

        public DataSize(long bytes)
            : this()
        {
            Bytes = bytes;
        }

        public static explicit operator DataSize(long bytes)
        {
            return new DataSize(bytes);
        }

        public static explicit operator long(DataSize size)
        {
            return size.Bytes;
        }

        public long Bytes { get; private set; }

        public float MegaBytes
        {
            get { return Bytes / 1048576f; }
        }

        public override string ToString()
        {
            return ToString(SizeFormat.Regular);
        }

        /// <summary>
        /// Speed appends "/s" to the unit, as in "20.0 KB/s".
        /// </summary>
        public string ToString(SizeFormat format)
        {
            double value = Bytes;
            int unit = 0;
            // Abs lets negative counts scale too, and the unit bound stops at GB, so 5 TB reads
            // "5120.0 GB". Example: 1572864 bytes becomes 1536 and then 1.5, giving "1.5 MB".
            while (Math.Abs(value) >= 1024 && unit < Units.Length - 1)
            {
                value /= 1024;
                unit++;
            }

            // Whole bytes print without a decimal, as "512 B"; the decimal separator follows the
            // current culture.
            string text = unit == 0
                ? string.Format(CultureInfo.CurrentCulture, "{0} {1}", Bytes, Units[unit])
                : string.Format(CultureInfo.CurrentCulture, "{0:0.0} {1}", value, Units[unit]);
            return format == SizeFormat.Speed ? text + "/s" : text;
        }
    }
}
