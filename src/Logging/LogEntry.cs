namespace DWLManager.Logging
{
    /// <summary>
    /// One message of a log, with an optional header shown above it.
    /// </summary>
    public sealed class LogEntry
    {
        public LogEntry(LogEntryType type, string message)
            : this(type, message, null)
        {
        }

        /// <param name="header">A string-table key or text shown as the first line.</param>
        public LogEntry(LogEntryType type, string message, string header)
        {
            Type = type;
            Message = message;
            Header = header;
        }

        public LogEntryType Type { get; private set; }

        public string Message { get; private set; }

        public string Header { get; private set; }
    }
}
