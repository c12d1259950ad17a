namespace DWLManager.Logging
{
    /// <summary>
    /// The kind of a log entry, which decides its colour and whether the logging mode shows it.
    /// </summary>
    public enum LogEntryType
    {
        Information = 0,
        Warning = 1,
        Error = 2,
        Success = 3,
        Important = 4,
        Verbose = 5,

        /// <summary>
        /// Step-by-step detail; filtered and coloured as Verbose.
        /// </summary>
        Trace = Verbose
    }
}
