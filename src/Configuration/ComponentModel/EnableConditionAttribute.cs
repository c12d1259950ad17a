using System;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Marks a static method that tells the state of the commands whose Tag names its
    /// condition, as in "DownloadManager,CanPause".
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
    public sealed class EnableConditionAttribute : Attribute
    {
        public EnableConditionAttribute(EnableConditions condition)
        {
            Condition = condition;
        }

        public EnableConditions Condition { get; private set; }
    }

    /// <summary>
    /// The conditions commands are enabled and checked by.
    /// </summary>
    public enum EnableConditions
    {
        HasCurrentOnlyOne,
        HasCurrentAny,
        HasAny,
        HasAnyStarted,
        HasAnyPaused,
        IsQueueSuspended,
        CanPause,
        CanStop,
        CanResume,
        IsFinished,
        HasUri,
        HasParent,
        StatusBar,
        ToolBar,
        DownloadPage,
        FtpManagerPage,
        HostManagerPage,
        ActiveDownloads,
        NavigationPane,
        Log,
        NotWorking
    }
}
