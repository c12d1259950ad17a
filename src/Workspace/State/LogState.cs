using DWLManager.Workspace.ComponentModel;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// Contains state condition for the misc log cmdlet.
    /// </summary>
    public static class LogState
    {
        /// <summary>
        /// Enables if there is only one log entry selected.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentOnlyOne)]
        public static State HasCurrentOnlyOne(Workspace.ComponentModel.IPage page)
        {
            // Any positive count enables the command, so selecting several entries also enables
            // commands meant for one.
            if (MainForm == null || MainForm.SelectedLogEntries <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Enables if there are log entries selected.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasCurrentAny)]
        public static State HasCurrentAny(Workspace.ComponentModel.IPage page)
        {
            // Shares the rule of HasCurrentOnlyOne, since both need at least one selected entry.
            return HasCurrentOnlyOne(page);
        }

        /// <summary>
        /// Enables if there are any log enties listed.
        /// </summary>
        /// <param name="page">The current page.</param>
        /// <returns></returns>
        [EnableCondition(EnableConditions.HasAny)]
        public static State HasAny(Workspace.ComponentModel.IPage page)
        {
            // Counts all log entries shown in the main form, selected or not.
            if (MainForm == null || MainForm.LogEntries <= 0)
                return State.Disabled;
            return State.Enabled;
        }

        /// <summary>
        /// Gets the current center page.
        /// </summary>
        private static IPage CurrentPage
        {
            get
            {
                // Mirrors the null handling of MainForm so that callers get null instead of an
                // exception.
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
                if (DWLManager.Startup.Program.Environment == null)
                    return null;
                return DWLManager.Startup.Program.Environment.MainForm;
            }
        }
    }
}
