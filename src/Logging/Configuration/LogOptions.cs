using System.Drawing;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Logging.Configuration
{
    [Options(Category = "LogOptions.Category", LongName = "LogOptions.LongName", ShortName = "LogOptions.ShortName")]
    public sealed class LogOptions : Options
    {
        /// <summary>
        /// Colours are named ones, so they are saved by name and read back the same.
        /// </summary>
        public LogOptions()
        {
            LoggingMode = LoggingMode.Normal;
            ScrollRule = LogScroll.WhenEntryAdded;
            MaxEntry = LogSize.Entries1000;
            ErrorColor = Color.Red;
            WarningColor = Color.DarkOrange;
            VerboseColor = Color.Gray;
            ImportantColor = Color.Blue;
            SuccessColor = Color.Green;
            InformationColor = Color.Black;
            MultilineBackgroundColor = Color.WhiteSmoke;
            BackgroundColor = Color.White;
        }

        [Editor("LogOptions.LoggingMode")]
        public LoggingMode LoggingMode { get; set; }

        [Editor("LogOptions.ScrollRule")]
        public LogScroll ScrollRule { get; set; }

        [Editor("LogOptions.MaxEntry")]
        public LogSize MaxEntry { get; set; }

        [Editor("LogOptions.ErrorColor")]
        public Color ErrorColor { get; set; }

        [Editor("LogOptions.WarningColor")]
        public Color WarningColor { get; set; }

        [Editor("LogOptions.VerboseColor")]
        public Color VerboseColor { get; set; }

        [Editor("LogOptions.ImportantColor")]
        public Color ImportantColor { get; set; }

        [Editor("LogOptions.SuccessColor")]
        public Color SuccessColor { get; set; }

        [Editor("LogOptions.InformationColor")]
        public Color InformationColor { get; set; }

        [Editor("LogOptions.MultilineBackgroundColor")]
        public Color MultilineBackgroundColor { get; set; }

        [Editor("LogOptions.BackgroundColor")]
        public Color BackgroundColor { get; set; }
    }

    /// <summary>
    /// Which entries a log shows: Normal hides verbose ones, CriticalOnly also information.
    /// </summary>
    public enum LoggingMode
    {
        /// <summary>
        /// Indicates the value is 'All'.
        /// </summary>
        [EnumName("LoggingMode.All")]
        All = 0,

        /// <summary>
        /// Indicates the value is 'Normal'.
        /// </summary>
        [EnumName("LoggingMode.Normal")]
        Normal = 1,

        /// <summary>
        /// Indicates the value is 'CriticalOnly'.
        /// </summary>
        [EnumName("LoggingMode.CriticalOnly")]
        CriticalOnly = 2
    }

    /// <summary>
    /// When a log scrolls to its last entry.
    /// </summary>
    public enum LogScroll
    {
        /// <summary>
        /// Indicates the value is 'Never'.
        /// </summary>
        [EnumName("LogScroll.Never")]
        Never = 0,

        /// <summary>
        /// Indicates the value is 'Always'.
        /// </summary>
        [EnumName("LogScroll.Always")]
        Always = 1,

        /// <summary>
        /// Indicates the value is 'WhenEntryAdded'.
        /// </summary>
        [EnumName("LogScroll.WhenEntryAdded")]
        WhenEntryAdded = 2
    }

    /// <summary>
    /// The number of rows a log keeps.
    /// </summary>
    public enum LogSize
    {
        /// <summary>
        /// Indicates the value is 'Entries100'.
        /// </summary>
        [EnumName("LogSize.Entries100")]
        Entries100 = 100,

        /// <summary>
        /// Indicates the value is 'Entries500'.
        /// </summary>
        [EnumName("LogSize.Entries500")]
        Entries500 = 500,

        /// <summary>
        /// Indicates the value is 'Entries1000'.
        /// </summary>
        [EnumName("LogSize.Entries1000")]
        Entries1000 = 1000,

        /// <summary>
        /// Indicates the value is 'Entries5000'.
        /// </summary>
        [EnumName("LogSize.Entries5000")]
        Entries5000 = 5000,

        /// <summary>
        /// Indicates the value is 'Entries10000'.
        /// </summary>
        [EnumName("LogSize.Entries10000")]
        Entries10000 = 10000
    }
}
