using System;
using System.IO;
using DWLManager.Logging;
using DWLManager.Startup;
using DWLManager.Workspace.ComponentModel;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// Wraps a log so that it can be used from other tabs. Which means that the log can
    /// be shown simultaneously in two or more tab pages.
    /// </summary>
    internal sealed class LogWrapper : ILog
    {
        /// <summary>
        /// Every member that does work uses the same pattern: outside the download page, the
        /// wrapped log is marked Closed for the length of the call, and its earlier Closed value is
        /// put back afterwards.
        /// </summary>
        private ILog log;

        /// <summary>
        /// Initializes a new instance of the LogWrapper class.
        /// </summary>
        /// <param name="log">The wrapped log</param>
        public LogWrapper(ILog log)
        {
            this.log = log;
        }

        /// <summary>
        /// Adds the specified entries in the <see cref="ILog"/> by specifying
        /// each parameter seperately.
        /// </summary>
        /// <param name="entries">Array of <see cref="LogEntry"/></param>
        public void AddEntries(params LogEntry[] entries)
        {
            // Stays false unless it is captured from the log below, and it is only written back
            // when CorrectMode is false.
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    // Writes to the wrapped log directly, because this wrapper's own Closed setter
                    // drops values outside CorrectMode. A log that is already closed is left alone
                    // and is later restored to true.
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.AddEntries(entries);
            }
            finally
            {
                // CorrectMode is read again here rather than kept from the start. The restore
                // therefore assumes the current page does not change while the call runs.
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Adds a <see cref="LogEntry"/> to the <see cref="ILog"/>
        /// </summary>
        /// <param name="entry"><see cref="LogEntry"/> to add to list</param>
        public void AddEntry(LogEntry entry)
        {
            // Same close, call and restore pattern as AddEntries.
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.AddEntry(entry);
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Automatically creates and adds a <see cref="LogEntry"/> to the <see cref="ILog"/>
        /// </summary>
        /// <param name="type">The <see cref="LogEntryType"/> event type</param>
        /// <param name="message">The message about the log event</param>
        /// <param name="args">An array of objects to format the message string. These
        /// arguments are inserted, instead of the "{0}", "{1}", etc. of the message
        /// </param>
        /// <example>
        /// AddEntry(LogEntryType.Error, "Download failed: {0}", ex.Message);
        /// </example>
        public void AddEntry(LogEntryType type, string message, params object[] args)
        {
            // Same close, call and restore pattern as AddEntries.
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.AddEntry(type, message, args);
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Gets or sets whether to update the <see cref="ILog"/> with
        /// new entries.
        /// </summary>
        public bool Active
        {
            get { return log.Active; }
            set {
                // Outside the download page the value is dropped, but the getter still reads the
                // wrapped log.
                if (CorrectMode)
                    log.Active = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the active tab or if the wrapped <see cref="ILog"/>
        /// uses Paint().
        /// </summary>
        public bool Closed
        {
            get { return log.Closed; }
            set {
                // Ignored outside the download page. The delegating members change the wrapped
                // log's Closed value directly instead.
                if (CorrectMode)
                    log.Closed = value;
            }
        }


        /// <summary>
        /// This is just to make sure that the correct <see cref="ILog"/>
        /// off the active form is used.
        /// </summary>
        internal bool CorrectMode
        {
            get {
                // With no current page this returns false, so every call takes the path that
                // closes the log for its length.
                if (Program.Environment.MainForm.CurrentPage != null)
                    return Program.Environment.MainForm.CurrentPage.PageType == Page.DownloadManager;
                return false;
            }
        }

        /// <summary>
        /// Scrolls the <see cref="ILog"/> view to the end.
        /// </summary>
        public void ScrollToEnd()
        {
            // Same close, call and restore pattern as AddEntries.
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.ScrollToEnd();
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Clears everything in the list.
        /// </summary>
        public void Clear()
        {
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.Clear();
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Copies all items in the <see cref="ILog"/> to the Clipboard.
        /// </summary>
        public void CopyAll()
        {
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.CopyAll();
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Saves the specified log items to a file.
        /// </summary>
        /// <param name="file">The target file</param>
        public void Save(LogSaveType type, FileInfo file)
        {
            // Same close, call and restore pattern as AddEntries.
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.Save(type, file);
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }

        /// <summary>
        /// Copies the selected log items to the Clipboard.
        /// </summary>
        public void Copy()
        {
            bool closedState = false;
            try
            {
                if (!CorrectMode)
                {
                    closedState = log.Closed;
                    if (!closedState)
                        log.Closed = true;
                }

                log.Copy();
            }
            finally
            {
                if (!CorrectMode)
                    log.Closed = closedState;
            }
        }
    }
}
