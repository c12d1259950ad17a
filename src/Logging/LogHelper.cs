using DWLManager.Startup.Resources;

namespace DWLManager.Logging
{
    /// <summary>
    /// Writes string-table messages to a log, each key taken under a common prefix, so
    /// ReportError("Failed") with the prefix "Downloads" logs "Downloads.Failed".
    /// </summary>
    public sealed class LogHelper
    {
        private ILog log;

        public LogHelper(ILog log)
        {
            this.log = log;
        }

        /// <summary>
        /// Each report reads the prefix at the time of the call, so changing it affects only later
        /// reports.
        /// </summary>
        public string ResourcePrefix { get; set; }

        public void ReportInfo(string key, params object[] args)
        {
            Report(LogEntryType.Information, key, args);
        }

        public void ReportWarning(string key, params object[] args)
        {
            Report(LogEntryType.Warning, key, args);
        }

        public void ReportError(string key, params object[] args)
        {
            Report(LogEntryType.Error, key, args);
        }

        public void ReportImportant(string key, params object[] args)
        {
            Report(LogEntryType.Important, key, args);
        }

        public void ReportSuccess(string key, params object[] args)
        {
            Report(LogEntryType.Success, key, args);
        }

        public void ReportVerbose(string key, params object[] args)
        {
            Report(LogEntryType.Verbose, key, args);
        }

        private void Report(LogEntryType type, string key, object[] args)
        {
            // A null or empty prefix leaves the key as it is. Otherwise prefix and key are joined
            // with a dot.
            string name = string.IsNullOrEmpty(ResourcePrefix) ? key : ResourcePrefix + "." + key;
            // The key is looked up and formatted with args here, so the log receives finished text
            // and never the key.
            log.AddEntry(type, StringTable.GetString(name, args));
        }
    }
}
