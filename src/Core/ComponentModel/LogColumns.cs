using System;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Core.ComponentModel
{
    /// <summary>
    /// Indicates which column should be shown.
    /// </summary>
    [Flags]
    public enum LogColumns
    {
        /// <summary>
        /// No columns.
        /// </summary>
        None = 0,

        /// <summary>
        /// Number column.
        /// </summary>
        [EnumName("LogColumns.Number")]
        Number = 2,

        /// <summary>
        /// Date column.
        /// </summary>
        [EnumName("LogColumns.Date")]
        Date = 4,

        /// <summary>
        /// Time column.
        /// </summary>
        [EnumName("LogColumns.Time")]
        Time = 8
    }
}
