using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Configuration
{
    /// <summary>
    /// How the download list looks. The filters are kept from the navigation pane and not
    /// shown as options.
    /// </summary>
    [Options(Category = "DownloadManagerDisplayOptions.Category", LongName = "DownloadManagerDisplayOptions.LongName", ShortName = "DownloadManagerDisplayOptions.ShortName")]
    public sealed class DownloadManagerDisplayOptions : Options
    {
        public DownloadManagerDisplayOptions()
        {
            FilterTime = TimePeriod.All;
            FilterStatus = FilterStatus.Default;
            FilterFileType = FileType.All;
            QueueScroll = DownloadQueueScroll.WhenAddOnly;
            DisplayPriorityIcon = true;
            DisplaySpeedChangeIcon = true;
        }

        [Editor("DownloadManagerDisplayOptions.QueueScroll")]
        public DownloadQueueScroll QueueScroll { get; set; }

        [Editor("DownloadManagerDisplayOptions.ShowFileNameOnly")]
        public bool ShowFileNameOnly { get; set; }

        [Editor("DownloadManagerDisplayOptions.SystemStyleProgress")]
        public bool SystemStyleProgress { get; set; }

        [Editor("DownloadManagerDisplayOptions.DisplayPriorityIcon")]
        public bool DisplayPriorityIcon { get; set; }

        [Editor("DownloadManagerDisplayOptions.DisplaySpeedChangeIcon")]
        public bool DisplaySpeedChangeIcon { get; set; }

        public TimePeriod FilterTime { get; set; }

        public FilterStatus FilterStatus { get; set; }

        public FileType FilterFileType { get; set; }

        /// <summary>
        /// Tags to show, separated by commas; null shows every tag.
        /// </summary>
        public string FilterTag { get; set; }
    }

    /// <summary>
    /// How far back the list shows downloads, in days; All shows every download.
    /// </summary>
    public enum TimePeriod
    {
        /// <summary>
        /// Indicates the value is 'All'.
        /// </summary>
        [EnumName("TimePeriod.All")]
        All = 0,

        /// <summary>
        /// Indicates the value is 'Today'.
        /// </summary>
        [EnumName("TimePeriod.Today")]
        Today = 1,

        /// <summary>
        /// Indicates the value is 'LastWeek'.
        /// </summary>
        [EnumName("TimePeriod.LastWeek")]
        LastWeek = 7,

        /// <summary>
        /// Indicates the value is 'LastMonth'.
        /// </summary>
        [EnumName("TimePeriod.LastMonth")]
        LastMonth = 30
    }
}
