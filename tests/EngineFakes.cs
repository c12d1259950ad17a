/*
 * Minimal fakes of the log, progress and connection interfaces for the engine tests. The log
 * records formatted entries, the indicator keeps the last total, and the connection only tracks
 * whether it was stopped; its events are never raised.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;

namespace DWLManager.Tests
{
    /// <summary>
    /// A log that keeps its entries, for the engine tests.
    /// </summary>
    internal sealed class RecordingLog : ILog
    {
        public List<string> Entries { get; } = new List<string>();

        public bool Active { get; set; }

        public bool Closed { get; set; }

        public void AddEntry(LogEntryType type, string message, params object[] args)
        {
            // The lock keeps concurrent adds from corrupting the list, since List<T> is not safe
            // for parallel writes; each entry is the type, a space and the message formatted from
            // the string table.
            lock (Entries)
                Entries.Add(type + " " + Startup.Resources.StringTable.GetString(message, args));
        }

        public void AddEntry(LogEntry entry)
        {
            // Passes no arguments, so the message is formatted from the string table as it stands.
            AddEntry(entry.Type, entry.Message);
        }

        public void AddEntries(params LogEntry[] entries)
        {
            foreach (var entry in entries)
                AddEntry(entry);
        }

        public void ScrollToEnd() { }

        public void Clear() { }

        public void Copy() { }

        public void CopyAll() { }

        public void Save(LogSaveType type, FileInfo file) { }
    }

    /// <summary>
    /// A progress indicator that keeps the last reported total.
    /// </summary>
    internal sealed class RecordingIndicator : IProgressIndicator
    {
        public long Total { get; private set; }

        public bool AutoRedraw { get; set; }

        public void Initialize(long totalLength, DateTime startTime, object data) { }

        public void ReportStep(long totalProgress, int currentProgress)
        {
            // Only the latest total is kept; currentProgress is ignored.
            Total = totalProgress;
        }

        public void ChangeAttribute<T>(Enum attribute, T value) { }
    }

    /// <summary>
    /// An active connection that has ended by the time its stop request returns.
    /// </summary>
    internal sealed class StoppingConnection : IDownloadConnection
    {
        public StoppingConnection(IDownloadProcess process)
        {
            Process = process;
        }

        public IDownloadProcess Process { get; }

        /// <summary>
        /// Starts true, and Stop turns it false at once, so a caller sees the connection ended as
        /// soon as Stop returns.
        /// </summary>
        public bool Active { get; private set; } = true;

        public bool Complete => false;

        public Segment Segment { get; } = new Segment(1, 0, 100);

        public void Initialize(Segment segment) { }

        public void Start(IDownloadResponse response) { }

        public void Stop()
        {
            Active = false;
        }

        /// <summary>
        /// Empty accessors drop every subscription, so neither event ever reaches a handler.
        /// </summary>
        public event EventHandler Finished { add { } remove { } }

        public event EventHandler<ConnectionErrorEventArgs> ErrorOccured { add { } remove { } }
    }
}
