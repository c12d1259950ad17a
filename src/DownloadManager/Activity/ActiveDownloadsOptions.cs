using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Activity
{
    /// <summary>
    /// Settings of the active downloads window. None is read yet, so the group has no page.
    /// </summary>
    [Options(Hidden = true)]
    public sealed class ActiveDownloadsOptions : Options
    {
    }
}
