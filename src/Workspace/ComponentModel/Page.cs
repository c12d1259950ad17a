namespace DWLManager.Workspace.ComponentModel
{
    /// <summary>
    /// The kinds of page; the value is stored with the window's layout.
    /// </summary>
    public enum Page
    {
        DownloadManager = 0,
        FtpExplorer = 1,
        HostManager = 2
    }
}
