using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Presentation;
using QueueManager = DWLManager.DownloadManager.QueueManager;

namespace DWLManager.Workspace.State
{
    #region State Enabled Conditions

    /// <summary>
    /// Contains state conditions for the Download Manager.
    /// </summary>
    public static class DownloadManagerState
    {
        /// <summary>
        /// Enables if there is only one download selected.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentOnlyOne)]
        public static State HasCurrentOnlyOne(Workspace.ComponentModel.IPage page)
        {
            // The selection counts as a single download only when SelectedDownload is not
            // Guid.Empty; the page's own rules decide when that holds for a multiple selection.
            if (((DownloadPage)page).SelectedDownload == System.Guid.Empty)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there are downloads that are selected.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentAny)]
        public static State HasCurrentAny(Workspace.ComponentModel.IPage page)
        {
            // Zero selected downloads disables the command; the cast throws if a page of another
            // type is passed in.
            if (((DownloadPage)page).SelectedDownloads.Count <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there are downloads that are started or are queued.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasAnyStarted)]
        public static State HasAnyStarted(Workspace.ComponentModel.IPage page)
        {
            // ActiveDownloadsAll is read from the shared queue statistics, so the result does not
            // depend on the page passed in.
            if (QueueManager.Instance.Statistics.ActiveDownloadsAll <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there are downloads that are failed, stopped or paused.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasAnyPaused)]
        public static State HasAnyPaused(Workspace.ComponentModel.IPage page)
        {
            var ok = false;
            // Any exception while walking the downloads is swallowed and leaves ok false, so a
            // failing status query disables the command instead of breaking the menu update.
            try
            {
                // The first Failed, Aborted or Paused download is enough; the loop stops there, so
                // the cost grows only until a match is found.
                foreach (var guid in ((DownloadPage)page).AllDownloads)
                {
                    var status = QueueManager.Instance.QueryStatus(guid);
                    if (status == DownloadStatus.Failed || status == DownloadStatus.Aborted || status == DownloadStatus.Paused)
                    {
                        ok = true;
                        break;
                    }
                }
            }
            catch (System.Exception)
            {
            }
            if (!ok)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if the current queue is suspended.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.IsQueueSuspended)]
        public static State IsQueueSuspended(Workspace.ComponentModel.IPage page)
        {
            // This returns a check mark rather than an enabled state, so the command shows as a
            // toggle of the SuspendQueue option.
            if (DWLManager.Configuration.Config.Query<QueueManagerOptions>().SuspendQueue)
                return State.Checked;
            return State.Unchecked;
        }

        /// <summary>
        /// Enables if the current download status
        /// allows for pause.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.CanPause)]
        public static State CanPause(Workspace.ComponentModel.IPage page)
        {
            bool ok = false;
            // Every selected download must be Started or Default; a single other status disables
            // the command, and an empty selection leaves ok false.
            foreach (System.Guid guid in ((DownloadPage)page).SelectedDownloads)
            {
                DownloadStatus status = QueueManager.Instance.QueryStatus(guid);
                if (status == DownloadStatus.Started || status == DownloadStatus.Default)
                {
                    ok = true;
                    continue;
                }
                // Resetting ok before breaking matters: without it an earlier match would keep the
                // command enabled for a mixed selection.
                ok = false;
                break;
            }
            if (!ok)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if the current download status
        /// allows for stop.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.CanStop)]
        public static State CanStop(Workspace.ComponentModel.IPage page)
        {
            bool ok = false;
            // Every selected download must be Started; an empty selection or any other status
            // disables the command.
            foreach (System.Guid guid in ((DownloadPage)page).SelectedDownloads)
            {
                if (QueueManager.Instance.QueryStatus(guid) == DownloadStatus.Started)
                {
                    ok = true;
                    continue;
                }
                ok = false;
                break;
            }
            if (!ok)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if the current download status
        /// allows for resume.
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.CanResume)]
        public static State CanResume(Workspace.ComponentModel.IPage page)
        {
            bool ok = false;
            // Finished counts as resumable here, so a completed download can be restarted along
            // with failed, aborted or paused ones.
            foreach (System.Guid guid in ((DownloadPage)page).SelectedDownloads)
            {
                DownloadStatus status = QueueManager.Instance.QueryStatus(guid);
                if (status == DownloadStatus.Finished || status == DownloadStatus.Failed || 
                    status == DownloadStatus.Aborted || status == DownloadStatus.Paused)
                {
                    ok = true;
                    continue;
                }
                ok = false;
                break;
            }
            if (!ok)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if the download status is 'Finished'
        /// </summary>
        /// <param name="page">The DownloadPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.IsFinished)]
        public static State IsFinished(Workspace.ComponentModel.IPage page)
        {
            System.Guid selectedDownload = ((DownloadPage)page).SelectedDownload;
            // Guid.Empty is tested first so that no status query is made when nothing is selected.
            if (selectedDownload == System.Guid.Empty || 
                QueueManager.Instance.QueryStatus(selectedDownload) != DownloadStatus.Finished)
                return State.Disabled;
            return State.Enabled;
        }
    }

    #endregion
}
