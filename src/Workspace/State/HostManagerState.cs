using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager.Presentation;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// Contains state conditions for the Host Manager.
    /// </summary>
    public static class HostManagerState
    {
        /// <summary>
        /// Enables if there is only one host selected.
        /// </summary>
        /// <param name="page">The HostManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentOnlyOne)]
        public static State HasCurrentOnlyOne(Workspace.ComponentModel.IPage page)
        {
            // Exactly one selected row is required; zero or several rows disable the command.
            if (page.DisplayControl.SelectedRows.Count != 1)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there are hosts selected.
        /// </summary>
        /// <param name="page">The HostManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentAny)]
        public static State HasCurrentAny(Workspace.ComponentModel.IPage page)
        {
            // Selected rows are counted on the page's DisplayControl, so this works for any page
            // that exposes one.
            if (page.DisplayControl.SelectedRows.Count <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there are any hosts listed.
        /// </summary>
        /// <param name="page">The HostManagerPage.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasAny)]
        public static State HasAny(Workspace.ComponentModel.IPage page)
        {
            // Counts all listed rows, selected or not.
            if (page.DisplayControl.Rows.Count <= 0)
                return State.Disabled;
            return State.Enabled;
        }
    }
}
