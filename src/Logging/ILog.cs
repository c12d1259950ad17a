using System.IO;

namespace DWLManager.Logging
{
    /// <summary>
    /// A log that entries are written to and that can be cleared, copied and saved.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Gets or sets a value indicating whether the log is the one shown.
        /// </summary>
        bool Active { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the log no longer shows new entries.
        /// </summary>
        bool Closed { get; set; }

        /// <summary>
        /// Adds an entry whose message is a string-table key or a text, formatted with args.
        /// </summary>
        void AddEntry(LogEntryType type, string message, params object[] args);

        void AddEntry(LogEntry entry);

        void AddEntries(params LogEntry[] entries);

        void ScrollToEnd();

        void Clear();

        void Copy();

        void CopyAll();

        void Save(LogSaveType type, FileInfo file);
    }
}
