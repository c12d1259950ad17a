using System;

using DWLManager.Core.Network;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// A cell that displays a speed, given in bytes per second, together with a trend image.
    /// </summary>
    public class DataGridViewSpeedCell : DataGridViewIconCell<int>
    {
        /// <summary>
        /// Formats the value as a speed, e.g. "1.5 KB/s".
        /// </summary>
        /// <param name="value">The speed in bytes per second.</param>
        protected override string FormatValue(object value)
        {
            long speed = (value == null || value == DBNull.Value) ? 0 : Convert.ToInt64(value);
            return new DataSize(speed).ToString(SizeFormat.Speed);
        }
    }
}
