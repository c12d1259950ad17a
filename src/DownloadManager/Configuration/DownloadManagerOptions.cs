using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.ControlLibrary;
using DWLManager.Core.Network;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.FtpManager.Network;
using DWLManager.Shared;

namespace DWLManager.DownloadManager.Configuration
{
    #region Default Values Enums

    /// <summary>
    /// Contains values for auto-save property.
    /// </summary>
    public enum AutoSaveInterval
    {
        /// <summary>
        /// Indicates the value is 'Never'.
        /// </summary>
        [EnumName("AutoSaveInterval.Never")]
        Never = 0,

        /// <summary>
        /// Indicates the value is 'Minute1'.
        /// </summary>
        [EnumName("AutoSaveInterval.Minute1")]
        Minute1 = 60000,

        /// <summary>
        /// Indicates the value is 'Minute3'.
        /// </summary>
        [EnumName("AutoSaveInterval.Minute3")]
        Minute3 = 180000,

        /// <summary>
        /// Indicates the value is 'Minute5'.
        /// </summary>
        [EnumName("AutoSaveInterval.Minute5")]
        Minute5 = 300000,

        /// <summary>
        /// Indicates the value is 'Minute10'.
        /// </summary>
        [EnumName("AutoSaveInterval.Minute10")]
        Minute10 = 600000,

        /// <summary>
        /// Indicates the value is 'Minute20'.
        /// </summary>
        [EnumName("AutoSaveInterval.Minute20")]
        Minute20 = 1200000,

        /// <summary>
        /// Indicates the value is 'Minute30'.
        /// </summary>
        [EnumName("AutoSaveInterval.Minute30")]
        Minute30 = 1800000
    }

    /// <summary>
    /// Indicates what action should be taken when double clicking an item.
    /// </summary>
    public enum DefaultAction
    {
        /// <summary>
        /// Indicates the value is 'ShowProperties'.
        /// </summary>
        [EnumName("DefaultAction.ShowProperties")]
        ShowProperties = 0,

        /// <summary>
        /// Indicates the value is 'OpenFolder'.
        /// </summary>
        [EnumName("DefaultAction.OpenFolder")]
        OpenFolder = 1,

        /// <summary>
        /// Indicates the value is 'FileOrFolder'.
        /// </summary>
        [EnumName("DefaultAction.FileOrFolder")]
        FileOrFolder = 2,

        /// <summary>
        /// Indicates the value is 'FileOrProperties'.
        /// </summary>
        [EnumName("DefaultAction.FileOrProperties")]
        FileOrProperties = 3
    }

    /// <summary>
    /// Contains values for download queue scroll property.
    /// </summary>
    public enum DownloadQueueScroll
    {
        /// <summary>
        /// Indicates the value is 'Never'.
        /// </summary>
        [EnumName("DownloadQueueScroll.Never")]
        Never = 0,

        /// <summary>
        /// Indicates the value is 'Always'.
        /// </summary>
        [EnumName("DownloadQueueScroll.Always")]
        Always = 1,

        /// <summary>
        /// Indicates the value is 'WhenAddOnly'.
        /// </summary>
        [EnumName("DownloadQueueScroll.WhenAddOnly")]
        WhenAddOnly = 2
    }

    /// <summary>
    /// Contains values for 'Error limit' property.
    /// </summary>
    public enum ErrorLimit
    {
        /// <summary>
        /// Indicates the value is '10'.
        /// </summary>
        [EnumName("ErrorLimit.Error10")]
        Error10 = 10,

        /// <summary>
        /// Indicates the value is '50'.
        /// </summary>
        [EnumName("ErrorLimit.Error50")]
        Error50 = 50,

        /// <summary>
        /// Indicates the value is '100'.
        /// </summary>
        [EnumName("ErrorLimit.Error100")]
        Error100 = 100,

        /// <summary>
        /// Indicates the value is '200'.
        /// </summary>
        [EnumName("ErrorLimit.Error200")]
        Error200 = 200,

        /// <summary>
        /// Indicates the value is '300'.
        /// </summary>
        [EnumName("ErrorLimit.Error300")]
        Error300 = 300,

        /// <summary>
        /// Indicates the value is '500'.
        /// </summary>
        [EnumName("ErrorLimit.Error500")]
        Error500 = 500,

        /// <summary>
        /// Indicates the value is '800'.
        /// </summary>
        [EnumName("ErrorLimit.Error800")]
        Error800 = 800,

        /// <summary>
        /// Indicates the value is '1000'.
        /// </summary>
        [EnumName("ErrorLimit.Error1000")]
        Error1000 = 1000,

        /// <summary>
        /// Indicates the value is '1500'.
        /// </summary>
        [EnumName("ErrorLimit.Error1500")]
        Error1500 = 1500,

        /// <summary>
        /// Indicates the value is '2000'.
        /// </summary>
        [EnumName("ErrorLimit.Error2000")]
        Error2000 = 2000,
        
        /// <summary>
        /// Indicates the value is '3000'.
        /// </summary>
        [EnumName("ErrorLimit.Error3000")]
        Error3000 = 3000,

        /// <summary>
        /// Indicates the value is '5000'.
        /// </summary>
        [EnumName("ErrorLimit.Error5000")]
        Error5000 = 5000,

        /// <summary>
        /// Indicates the value is '10000'.
        /// </summary>
        [EnumName("ErrorLimit.Error10000")]
        Error10000 = 10000,

        /// <summary>
        /// Indicates the value is '100000'.
        /// </summary>
        [EnumName("ErrorLimit.Error100000")]
        Error100000 = 100000
    }

    /// <summary>
    /// Contains values for 'Existing file action' property.
    /// </summary>
    public enum ExistingFileAction
    {
        /// <summary>
        /// Indicates the value is 'StopDownload'.
        /// </summary>
        [EnumName("ExistingFileAction.StopDownload")]
        StopDownload = 0,

        /// <summary>
        /// Indicates the value is 'ShowSelectDialog'.
        /// </summary>
        [EnumName("ExistingFileAction.ShowSelectDialog")]
        ShowSelectDialog = 1,

        /// <summary>
        /// Indicates the value is 'Overwrite'.
        /// </summary>
        [EnumName("ExistingFileAction.Overwrite")]
        Overwrite = 2,

        /// <summary>
        /// Indicates the value is 'Autogenerate'.
        /// </summary>
        [EnumName("ExistingFileAction.Autogenerate")]
        Autogenerate = 3
    }

    /// <summary>
    /// Contains values for file size options.
    /// </summary>
    public enum FileSize
    {
        /// <summary>
        /// Specifies that we want to specify the size of files in MB by 1.
        /// </summary>
        [EnumName("FileSize.MB1")]
        MB1 = 1048576,

        /// <summary>
        /// Specifies that we want to specify the size of files in MB by 10.
        /// </summary>
        [EnumName("FileSize.MB10")]
        MB10 = 10485760,

        /// <summary>
        /// Specifies that we want to specify the size of files in MB by 20.
        /// </summary>
        [EnumName("FileSize.MB20")]
        MB20 = 20971520,

        /// <summary>
        /// Specifies that we want to specify the size of files in MB by 30.
        /// </summary>
        [EnumName("FileSize.MB30")]
        MB30 = 31457280,

        /// <summary>
        /// Specifies that we want to specify the size of files in MB by 50.
        /// </summary>
        [EnumName("FileSize.MB50")]
        MB50 = 52428800,

        /// <summary>
        /// Specifies that we want to specify the size of files in MB by 100.
        /// </summary>
        [EnumName("FileSize.MB100")]
        MB100 = 104857600
    }

    /// <summary>
    /// Contains values for file extensions.
    /// </summary>
    public enum FileType
    {
        /// <summary>
        /// Indicates the value is 'All'.
        /// </summary>
        [EnumName("FileType.All")]
        All = 0,

        /// <summary>
        /// Indicates the value is 'Video'.
        /// </summary>
        [EnumName("FileType.Video")]
        Video = 1,

        /// <summary>
        /// Indicates the value is 'Music'.
        /// </summary>
        [EnumName("FileType.Music")]
        Music = 2,

        /// <summary>
        /// Indicates the value is 'Software'.
        /// </summary>
        [EnumName("FileType.Software")]
        Software = 3,

        /// <summary>
        /// Indicates the value is 'Documents'.
        /// </summary>
        [EnumName("FileType.Documents")]
        Documents = 4,

        /// <summary>
        /// Indicates the value is 'Archive'.
        /// </summary>
        [EnumName("FileType.Archive")]
        Archive = 5,

        /// <summary>
        /// Indicates the value is 'WebPages'.
        /// </summary>
        [EnumName("FileType.WebPages")]
        WebPages = 6,

        /// <summary>
        /// Indicates the value is 'Pictures'.
        /// </summary>
        [EnumName("FileType.Pictures")]
        Pictures = 7,

        /// <summary>
        /// Indicates the value is 'Misc'.
        /// </summary>
        [EnumName("FileType.Misc")]
        Misc = 8
    }

    /// <summary>
    /// Contains values for the filter status.
    /// </summary>
    public enum FilterStatus
    {
        /// <summary>
        /// Indicates the value is 'All'.
        /// </summary>
        [EnumName("FilterStatus.All")]
        Default = 0,

        /// <summary>
        /// Indicates the value is 'Stopped'.
        /// </summary>
        [EnumName("FilterStatus.Stopped")]
        Aborted = 16,

        /// <summary>
        /// Indicates the value is 'Paused'.
        /// </summary>
        [EnumName("FilterStatus.Paused")]
        Paused = 8,

        /// <summary>
        /// Indicates the value is 'Failed'.
        /// </summary>
        [EnumName("FilterStatus.Failed")]
        Failed = 32,

        /// <summary>
        /// Indicates the value is 'Completed'.
        /// </summary>
        [EnumName("FilterStatus.Completed")]
        Finished = 64,

        /// <summary>
        /// Indicates the value is 'Started'.
        /// </summary>
        [EnumName("FilterStatus.Started")]
        Started = 4
    }

    #endregion

    #region Queue and process values

    /// <summary>
    /// A count from one to ten; the value is the number.
    /// </summary>
    public enum IntRange
    {
        /// <summary>
        /// Indicates the value is 'N1'.
        /// </summary>
        [EnumName("IntRange.N1")]
        N1 = 1,

        /// <summary>
        /// Indicates the value is 'N2'.
        /// </summary>
        [EnumName("IntRange.N2")]
        N2 = 2,

        /// <summary>
        /// Indicates the value is 'N3'.
        /// </summary>
        [EnumName("IntRange.N3")]
        N3 = 3,

        /// <summary>
        /// Indicates the value is 'N4'.
        /// </summary>
        [EnumName("IntRange.N4")]
        N4 = 4,

        /// <summary>
        /// Indicates the value is 'N5'.
        /// </summary>
        [EnumName("IntRange.N5")]
        N5 = 5,

        /// <summary>
        /// Indicates the value is 'N6'.
        /// </summary>
        [EnumName("IntRange.N6")]
        N6 = 6,

        /// <summary>
        /// Indicates the value is 'N7'.
        /// </summary>
        [EnumName("IntRange.N7")]
        N7 = 7,

        /// <summary>
        /// Indicates the value is 'N8'.
        /// </summary>
        [EnumName("IntRange.N8")]
        N8 = 8,

        /// <summary>
        /// Indicates the value is 'N9'.
        /// </summary>
        [EnumName("IntRange.N9")]
        N9 = 9,

        /// <summary>
        /// Indicates the value is 'N10'.
        /// </summary>
        [EnumName("IntRange.N10")]
        N10 = 10
    }

    /// <summary>
    /// The wait before a failed connection is tried again, in milliseconds.
    /// </summary>
    public enum RetryTime
    {
        /// <summary>
        /// Indicates the value is 'Sec1'.
        /// </summary>
        [EnumName("RetryTime.Sec1")]
        Sec1 = 1000,

        /// <summary>
        /// Indicates the value is 'Sec3'.
        /// </summary>
        [EnumName("RetryTime.Sec3")]
        Sec3 = 3000,

        /// <summary>
        /// Indicates the value is 'Sec5'.
        /// </summary>
        [EnumName("RetryTime.Sec5")]
        Sec5 = 5000,

        /// <summary>
        /// Indicates the value is 'Sec10'.
        /// </summary>
        [EnumName("RetryTime.Sec10")]
        Sec10 = 10000,

        /// <summary>
        /// Indicates the value is 'Sec30'.
        /// </summary>
        [EnumName("RetryTime.Sec30")]
        Sec30 = 30000,

        /// <summary>
        /// Indicates the value is 'Min1'.
        /// </summary>
        [EnumName("RetryTime.Min1")]
        Min1 = 60000
    }

    /// <summary>
    /// The share of the line downloads use, as bytes per second for all of them; None and Extreme set no limit.
    /// </summary>
    public enum TrafficUsage
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        [EnumName("TrafficUsage.None")]
        None = 0,

        /// <summary>
        /// Indicates the value is 'Minimum'.
        /// </summary>
        [EnumName("TrafficUsage.Minimum")]
        Minimum = 131072,

        /// <summary>
        /// Indicates the value is 'Low'.
        /// </summary>
        [EnumName("TrafficUsage.Low")]
        Low = 262144,

        /// <summary>
        /// Indicates the value is 'BelowAverage'.
        /// </summary>
        [EnumName("TrafficUsage.BelowAverage")]
        BelowAverage = 524288,

        /// <summary>
        /// Indicates the value is 'Average'.
        /// </summary>
        [EnumName("TrafficUsage.Average")]
        Average = 1048576,

        /// <summary>
        /// Indicates the value is 'AboveAverage'.
        /// </summary>
        [EnumName("TrafficUsage.AboveAverage")]
        AboveAverage = 2097152,

        /// <summary>
        /// Indicates the value is 'High'.
        /// </summary>
        [EnumName("TrafficUsage.High")]
        High = 4194304,

        /// <summary>
        /// Indicates the value is 'Full'.
        /// </summary>
        [EnumName("TrafficUsage.Full")]
        Full = 8388608,

        /// <summary>
        /// Indicates the value is 'Extreme'.
        /// </summary>
        [EnumName("TrafficUsage.Extreme")]
        Extreme = 2147483647
    }

    /// <summary>
    /// Which stopped downloads have their file removed.
    /// </summary>
    public enum RemoveFileCondition
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        [EnumName("RemoveFileCondition.None")]
        None = 0,

        /// <summary>
        /// Indicates the value is 'AbortedOnly'.
        /// </summary>
        [EnumName("RemoveFileCondition.AbortedOnly")]
        AbortedOnly = 1,

        /// <summary>
        /// Indicates the value is 'FailedOnly'.
        /// </summary>
        [EnumName("RemoveFileCondition.FailedOnly")]
        FailedOnly = 2,

        /// <summary>
        /// Indicates the value is 'FailedAborted'.
        /// </summary>
        [EnumName("RemoveFileCondition.FailedAborted")]
        FailedAborted = 3
    }

    /// <summary>
    /// Certificate errors that fail a request; the values are those of SslPolicyErrors.
    /// </summary>
    [System.Flags]
    public enum CertificateErrors
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the value is 'RemoteCertificateNotAvailable'.
        /// </summary>
        [EnumName("CertificateErrors.RemoteCertificateNotAvailable")]
        RemoteCertificateNotAvailable = 1,

        /// <summary>
        /// Indicates the value is 'RemoteCertificateNameMismatch'.
        /// </summary>
        [EnumName("CertificateErrors.RemoteCertificateNameMismatch")]
        RemoteCertificateNameMismatch = 2,

        /// <summary>
        /// Indicates the value is 'RemoteCertificateChainErrors'.
        /// </summary>
        [EnumName("CertificateErrors.RemoteCertificateChainErrors")]
        RemoteCertificateChainErrors = 4
    }

    #endregion
}
