using System;
using System.Drawing;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Configuration
{
    [Options(Category = "NotificationOptions.Category", LongName = "NotificationOptions.LongName", ShortName = "NotificationOptions.ShortName")]
    public sealed class NotificationOptions : Options
    {
        public NotificationOptions()
        {
            EnabledNotifications = Notifications.DownloadAdded | Notifications.ManyDownloadAdded | Notifications.DownloadCompleted | Notifications.DownloadFailed;
            UseFadeIn = true;
            DisplayTime = NotificationTime.Sec10;
            AddBackColor = Color.LightSteelBlue;
            CompleteBackColor = Color.PaleGreen;
            FailedBackColor = Color.LightPink;
            AddForeColor = Color.Black;
            CompleteForeColor = Color.Black;
            FailedForeColor = Color.Black;
        }

        [Editor("NotificationOptions.EnabledNotifications", ColSpan = true, Editor = PropertyEditor.FlagsEditor, Height = 70)]
        public Notifications EnabledNotifications { get; set; }

        [Editor("NotificationOptions.UseFadeIn")]
        public bool UseFadeIn { get; set; }

        [Editor("NotificationOptions.DisplayTime")]
        public NotificationTime DisplayTime { get; set; }

        [Editor("NotificationOptions.AddBackColor")]
        public Color AddBackColor { get; set; }

        [Editor("NotificationOptions.AddForeColor")]
        public Color AddForeColor { get; set; }

        [Editor("NotificationOptions.CompleteBackColor")]
        public Color CompleteBackColor { get; set; }

        [Editor("NotificationOptions.CompleteForeColor")]
        public Color CompleteForeColor { get; set; }

        [Editor("NotificationOptions.FailedBackColor")]
        public Color FailedBackColor { get; set; }

        [Editor("NotificationOptions.FailedForeColor")]
        public Color FailedForeColor { get; set; }
    }

    /// <summary>
    /// The events a notification window is shown for.
    /// </summary>
    [Flags]
    public enum Notifications
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the value is 'DownloadAdded'.
        /// </summary>
        [EnumName("Notifications.DownloadAdded")]
        DownloadAdded = 1,

        /// <summary>
        /// Indicates the value is 'ManyDownloadAdded'.
        /// </summary>
        [EnumName("Notifications.ManyDownloadAdded")]
        ManyDownloadAdded = 2,

        /// <summary>
        /// Indicates the value is 'DownloadCompleted'.
        /// </summary>
        [EnumName("Notifications.DownloadCompleted")]
        DownloadCompleted = 4,

        /// <summary>
        /// Indicates the value is 'DownloadFailed'.
        /// </summary>
        [EnumName("Notifications.DownloadFailed")]
        DownloadFailed = 8
    }

    /// <summary>
    /// How long a notification stays, in milliseconds; a fade takes 4000 of them.
    /// </summary>
    public enum NotificationTime
    {
        /// <summary>
        /// Indicates the value is 'Sec5'.
        /// </summary>
        [EnumName("NotificationTime.Sec5")]
        Sec5 = 5000,

        /// <summary>
        /// Indicates the value is 'Sec10'.
        /// </summary>
        [EnumName("NotificationTime.Sec10")]
        Sec10 = 10000,

        /// <summary>
        /// Indicates the value is 'Sec20'.
        /// </summary>
        [EnumName("NotificationTime.Sec20")]
        Sec20 = 20000,

        /// <summary>
        /// Indicates the value is 'Sec30'.
        /// </summary>
        [EnumName("NotificationTime.Sec30")]
        Sec30 = 30000
    }
}
