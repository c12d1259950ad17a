using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Presentation;
using DWLManager.FtpManager;
using DWLManager.FtpManager.Presentation;
using QueueManager = DWLManager.DownloadManager.QueueManager;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// Contains state conditions for the FTP Manager.
    /// </summary>
    public static class FtpManagerState
    {
        /// <summary>
        /// Enables if there is a current selection.
        /// </summary>
        /// <param name="page">The FtpManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentOnlyOne)]
        public static State HasCurrentOnlyOne(Workspace.ComponentModel.IPage page)
        {
            // A null SelectedFile means there is no single current file.
            if (((FtpManagerPage)page).SelectedFile == null)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there is a current selection.
        /// </summary>
        /// <param name="page">The FtpManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentAny)]
        public static State HasCurrentAny(Workspace.ComponentModel.IPage page)
        {
            if (((FtpManagerPage)page).SelectedFiles.Count <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if the listing has any entry.
        /// </summary>
        /// <param name="page">The FtpManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasAny)]
        public static State HasAny(Workspace.ComponentModel.IPage page)
        {
            // Enabled while the listing shows any row.
            if (page.DisplayControl.Rows.Count <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there is an acceptable FTP Uri to get files from.
        /// </summary>
        /// <param name="page">The FtpManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasUri)]
        public static State HasUri(Workspace.ComponentModel.IPage page)
        {
            // A null result from GetUri disables commands that need a location to list.
            if (((FtpManagerPage)page).GetUri() == null)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if an upper directory exists.
        /// </summary>
        /// <param name="page">The FtpManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasParent)]
        public static State HasParent(Workspace.ComponentModel.IPage page)
        {
            // HasParent is read from the shared FtpExplorer instance, not from the page argument.
            if (!FtpExplorer.Instance.HasParent)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if FTP is working.
        /// </summary>
        /// <param name="page">The FtpManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.CanStop)]
        public static State CanStop(Workspace.ComponentModel.IPage page)
        {
            // A non-empty CurrentStatus text is taken as the sign that an FTP operation is
            // running; an empty status disables Stop.
            if (((FtpManagerPage)page).CurrentStatus.Length <= 0)
                return State.Disabled;
            return State.Enabled;
        }
    }
}
