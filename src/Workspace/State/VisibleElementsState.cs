using DWLManager.Configuration.ComponentModel;
using DWLManager.FtpManager;
using DWLManager.DownloadManager.Presentation;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// Contains state conditions for the element navigator.
    /// </summary>
    public static class VisibleElementsState
    {
        /// <summary>
        /// Enables if status bar is visible.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.StatusBar)]
        public static State StatusBar(Workspace.ComponentModel.IPage page)
        {
            // A missing main form, for example before start-up is complete, reads as unchecked
            // rather than throwing.
            if (MainForm == null || !MainForm.StatusBarVisible)
                return State.Unchecked;
            return State.Checked;
        }

        /// <summary>
        /// Enables if ToolBar is visible.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.ToolBar)]
        public static State ToolBar(Workspace.ComponentModel.IPage page)
        {
            if (MainForm == null || !MainForm.ToolBar.Visible)
                return State.Unchecked;
            return State.Checked;
        }

        /// <summary>
        /// Enables if current page is DownloadPage.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.DownloadPage)]
        public static State DownloadPage(Workspace.ComponentModel.IPage page)
        {
            // The page argument is ignored; the check uses the form's current page, so the menu
            // ticks follow the centre page.
            if (CurrentPage == null || CurrentPage.PageType != Workspace.ComponentModel.Page.DownloadManager)
                return State.Unchecked;
            return State.Checked;
        }

        /// <summary>
        /// Enables if current page is FtpManagerPage.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.FtpManagerPage)]
        public static State FtpManagerPage(Workspace.ComponentModel.IPage page)
        {
            if (CurrentPage == null || CurrentPage.PageType != Workspace.ComponentModel.Page.FtpExplorer)
                return State.Unchecked;
            return State.Checked;
        }

        /// <summary>
        /// Enables if current page is HostManagerPage.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HostManagerPage)]
        public static State HostManagerPage(Workspace.ComponentModel.IPage page)
        {
            if (CurrentPage == null || CurrentPage.PageType != Workspace.ComponentModel.Page.HostManager)
                return State.Unchecked;
            return State.Checked;
        }
        
        /// <summary>
        /// Enables if the active downloads window is visible.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.ActiveDownloads)]
        public static State ActiveDownloads(Workspace.ComponentModel.IPage page)
        {
            // ActiveDownloadsManager.WindowShown is static, so this does not need the main form.
            if (!ActiveDownloadsManager.WindowShown)
                return State.Unchecked;
            return State.Checked;
        }

        /// <summary>
        /// Enables if the navigation pane is visible.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.NavigationPane)]
        public static State NavigationPane(Workspace.ComponentModel.IPage page)
        {
            // Unlike the other checks, MainForm is not tested for null here.
            if (!MainForm.NavigationPaneVisible)
                return State.Unchecked;
            return State.Checked;
        }

        /// <summary>
        /// Enables if the log is visible.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.Log)]
        public static State Log(Workspace.ComponentModel.IPage page)
        {
            // The log state combines two flags: checkState gives the tick and enableState the enabled state.
            State checkState = (MainForm != null && MainForm.LogVisible) ? State.Checked : State.Unchecked;
            // The log command is disabled on the host manager page and when there is no current
            // page.
            State enableState = (CurrentPage != null && CurrentPage.PageType != Workspace.ComponentModel.Page.HostManager) ? State.Enabled : State.Disabled;
            // State is combined with a bitwise OR, so its Checked, Unchecked, Enabled and Disabled
            // values must be able to coexist as flags.
            return (checkState | enableState);
        }

        /// <summary>
        /// Enables if FTP Manager is not working.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.NotWorking)]
        public static State NotWorking(Workspace.ComponentModel.IPage page)
        {
            // Commands bound to this condition stay disabled while the FTP explorer reports work
            // in progress.
            if (FtpExplorer.Instance.IsWorking)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Gets the current center page.
        /// </summary>
        private static Workspace.ComponentModel.IPage CurrentPage
        {
            get
            {
                if (MainForm == null)
                    return null;
                return MainForm.CurrentPage;
            }
        }

        /// <summary>
        /// Gets the executing main form.
        /// </summary>
        private static Main MainForm
        {
            get
            {
                // Returns null until the startup environment exists, so every caller has to handle
                // a null main form.
                if (DWLManager.Startup.Program.Environment == null)
                    return null;
                return DWLManager.Startup.Program.Environment.MainForm;
            }
        }
    }
}
