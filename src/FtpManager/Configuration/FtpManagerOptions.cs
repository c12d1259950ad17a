using System;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.FtpManager.Configuration
{
    /// <summary>
    /// Settings of the FTP explorer, apart from those of FTP downloads.
    /// </summary>
    [Options(Category = "FtpManagerOptions.Category", LongName = "FtpManagerOptions.LongName", ShortName = "FtpManagerOptions.ShortName")]
    public sealed class FtpManagerOptions : Options
    {
        public FtpManagerOptions()
        {
            UsePassive = KeepAlive = true;
            Timeout = Core.Network.Timeout.Sec30;
            Encoding = System.Text.Encoding.UTF8.CodePage;
            RetryMode = RetryMode.Retry3;
            DownloadAction = FtpDownloadAction.CurrentWindow;
            ExplorerColumns = ExplorerColumns.Type | ExplorerColumns.FileSize | ExplorerColumns.ChangeDate;
            AllowResizeColumns = true;
        }

        [Editor("FtpManagerOptions.UsePassive")]
        public bool UsePassive { get; set; }

        [Editor("FtpManagerOptions.KeepAlive")]
        public bool KeepAlive { get; set; }

        [Editor("FtpManagerOptions.Timeout")]
        public Core.Network.Timeout Timeout { get; set; }

        [Editor("FtpManagerOptions.RetryMode")]
        public RetryMode RetryMode { get; set; }

        /// <summary>
        /// The code page listings are read with.
        /// </summary>
        [Editor("FtpManagerOptions.Encoding", Editor = PropertyEditor.EncodingComboBox)]
        public int Encoding { get; set; }

        [Editor("FtpManagerOptions.DownloadAction")]
        public FtpDownloadAction DownloadAction { get; set; }

        [Editor("FtpManagerOptions.ExplorerColumns", ColSpan = true, Editor = PropertyEditor.FlagsEditor, Height = 50)]
        public ExplorerColumns ExplorerColumns { get; set; }

        [Editor("FtpManagerOptions.AllowResizeColumns")]
        public bool AllowResizeColumns { get; set; }

        [Editor("FtpManagerOptions.AllowRegroupColumns")]
        public bool AllowRegroupColumns { get; set; }
    }

    /// <summary>
    /// How many times a failed listing is tried again.
    /// </summary>
    public enum RetryMode
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        [EnumName("RetryMode.None")]
        None = 0,

        /// <summary>
        /// Indicates the value is 'Retry1'.
        /// </summary>
        [EnumName("RetryMode.Retry1")]
        Retry1 = 1,

        /// <summary>
        /// Indicates the value is 'Retry3'.
        /// </summary>
        [EnumName("RetryMode.Retry3")]
        Retry3 = 3,

        /// <summary>
        /// Indicates the value is 'Retry5'.
        /// </summary>
        [EnumName("RetryMode.Retry5")]
        Retry5 = 5,

        /// <summary>
        /// Indicates the value is 'Retry10'.
        /// </summary>
        [EnumName("RetryMode.Retry10")]
        Retry10 = 10
    }

    /// <summary>
    /// Where files chosen in the explorer are downloaded: the current download page or a new one.
    /// </summary>
    public enum FtpDownloadAction
    {
        /// <summary>
        /// Indicates the value is 'CurrentWindow'.
        /// </summary>
        [EnumName("FtpDownloadAction.CurrentWindow")]
        CurrentWindow = 0,

        /// <summary>
        /// Indicates the value is 'AlwaysNewWindow'.
        /// </summary>
        [EnumName("FtpDownloadAction.AlwaysNewWindow")]
        AlwaysNewWindow = 1
    }

    /// <summary>
    /// The explorer columns shown beside the file name.
    /// </summary>
    [Flags]
    public enum ExplorerColumns
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the value is 'Type'.
        /// </summary>
        [EnumName("ExplorerColumns.Type")]
        Type = 1,

        /// <summary>
        /// Indicates the value is 'FileSize'.
        /// </summary>
        [EnumName("ExplorerColumns.FileSize")]
        FileSize = 2,

        /// <summary>
        /// Indicates the value is 'ChangeDate'.
        /// </summary>
        [EnumName("ExplorerColumns.ChangeDate")]
        ChangeDate = 4
    }
}
