/*
 * Keeps a single shared queue of download processes keyed by Guid and, on a one-second thread-pool
 * timer, starts at most one waiting download per tick, within the configured maximum and unless
 * the queue is suspended or stopping. Each tick clears the statistics, lets FetchProcess rebuild
 * the active list and counts from a snapshot of the queue, and then offers idle started downloads
 * a connection. At most every two seconds it also hands the active list to the lease manager.
 * Public methods add, remove, reorder, pause, abort and query downloads by key, keeping 1-based
 * positions contiguous. Process status and tag changes are re-raised as the manager's own events,
 * and Save writes the queue in position order into the current Definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DWLManager.Configuration;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Connection;
using DWLManager.DownloadManager.FileSystem.Disk;
using DWLManager.DownloadManager.Logging;
using DWLManager.DownloadManager.Network.Connection.Http.Monitoring;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;
using DWLManager.Startup.Resources;
using DWLManager.Workspace.ComponentModel;

namespace DWLManager.DownloadManager
{
    /// <summary>
    /// Only Instance creates an object, and the constructor starts the timer, so the first access
    /// to Instance also starts queue processing.
    /// </summary>
    public sealed class QueueManager
    {
        /// <summary>
        /// Timer period in milliseconds, so a new download can start at most about once a second.
        /// </summary>
        private const int INTERVAL = 1000;
        /// <summary>
        /// Kept in a field so the timer stays referenced while the manager exists.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Read once in the constructor, so SuspendQueue and MaximumDownloads come from this
        /// object, while FetchProcess queries AutoRestartFailed afresh each tick.
        /// </summary>
        private QueueManagerOptions queueOptions;
        /// <summary>
        /// Set while a tick runs, so a tick that fires before the previous one ends returns at once
        /// instead of overlapping it.
        /// </summary>
        private volatile bool processQueue;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first tick that has active downloads runs the lease
        /// manager immediately.
        /// </summary>
        private DateTime lastExecute;
        /// <summary>
        /// Guards additions to and removals from Queue, and the snapshot FetchProcess takes of it.
        /// </summary>
        private readonly object queueSync = new object();

        /// <summary>
        /// Statistics must exist before LeaseManager, which receives it, and the timer comes last
        /// because its due time of zero lets the first tick run at once.
        /// </summary>
        private QueueManager()
        {
            ActiveDownloads = new List<IDownloadProcess>();
            Queue = new Dictionary<Guid, IDownloadProcess>();
            Statistics = new DownloadStatistics();
            LeaseManager = new ConnectionLeaseManager(Statistics);
            queueOptions = Config.Query<QueueManagerOptions>();
            InitializeTimer();
        }

        /// <summary>
        /// The timer callback runs on thread-pool threads with due time 0 and period INTERVAL.
        /// </summary>
        private void InitializeTimer() => timer = new Timer(delegate (object _)
        {
            if (!processQueue)
            {
                processQueue = true;
                lock (Queue)
                {
                    if (!queueOptions.SuspendQueue && !Terminating)
                    {
                        Statistics.Clear();
                        // fetching process does all needed calculations require for initiation
                        // connection acquiring
                        IDownloadProcess toStart = FetchProcess();
                        // Example: with MaximumDownloads 3 and two started downloads, the count is
                        // 2, the candidate starts and the count becomes 3, so the next tick starts
                        // nothing.
                        if (Statistics.ActiveDownloadsAll < (int)queueOptions.MaximumDownloads && toStart != null)
                        {
                            toStart.Start();
                            // The new download is counted here but is not put into
                            // ActiveDownloads, so it receives no connection and no lease
                            // management until the next tick rebuilds the list.
                            CalculateStatistics(toStart);
                        }
                    }
                    // This block still runs while the queue is suspended or terminating, so
                    // started downloads keep being managed.
                    if (Statistics.ActiveDownloadsAll > 0)
                    {
                        // add connection of the each donwload for next processing through http requests 
                        // but only if no connection is busy with current downloading process
                        ActiveDownloads
                            .ForEach(p => p.AddConnection(), p => p.ActiveConnectionsCount == 0 && !p.Busy);
                        // manage connections
                        if ((DateTime.Now - lastExecute).TotalMilliseconds >= 2000)
                        {
                            // The two-second check means this runs about every other tick.
                            LeaseManager.Execute(ActiveDownloads);
                            lastExecute = DateTime.Now;
                        }
                    }
                }
                processQueue = false;
            }
        }, null, 0, INTERVAL);

        /// <summary>
        /// Set only by StopQueue and never cleared here, so once stopped the timer starts no
        /// further download.
        /// </summary>
        public bool Terminating { get; private set; }
        public DownloadStatistics Statistics { get; private set; }
        /// <summary>
        /// Order comes from each process's Position, not from the dictionary's own order.
        /// </summary>
        internal Dictionary<Guid, IDownloadProcess> Queue { get; private set; }
        internal ConnectionLeaseManager LeaseManager { get; private set; }
        /// <summary>
        /// Rebuilt on every tick by FetchProcess and holds only processes that were Started when
        /// the snapshot was taken.
        /// </summary>
        private List<IDownloadProcess> ActiveDownloads { get; set; }

        /// <summary>
        /// A duplicate key makes Dictionary.Add throw ArgumentException, so the process is not
        /// queued, although its handlers are already attached.
        /// </summary>
        public void QueueDowload<T>(Guid key, DownloadProperties properties, IProgressIndicator indicator, ILog log) where T : IDownloadProcess, new()
        {
            var process = new T();
            process.Initialize(key, properties, log, indicator, new DiskFileSystem());
            process.StatusChanged += OnProcessStatusChanged;
            process.Properties.GeneralOptions.TagChanged += OnProcessTagChanged;
            // The queue's timer copies the queue under this lock on its own thread.
            lock (queueSync)
                Queue.Add(key, process);
            // Places the new download last: with four queued, the new one gets position 5.
            process.Position = Queue.Count;
            log.AddEntry(LogEntryType.Information, StringTable.GetString("Downloads.DownloadQueued"));
            OnDownloadAdded(new DownloadEventArgs(key, process.Properties));
        }

        /// <summary>
        /// An unknown key throws KeyNotFoundException from the indexer before anything changes.
        /// </summary>
        public void RemoveDownload(Guid key)
        {
            var process = Queue[key];
            // Handlers are detached first, so any status change raised by the abort below no
            // longer reaches this manager.
            process.StatusChanged -= OnProcessStatusChanged;
            process.Properties.GeneralOptions.TagChanged -= OnProcessTagChanged;
            // Only Started or Default downloads are aborted, and downloads in any other status are
            // removed as they are.
            if (process.Status == DownloadStatus.Started || process.Status == DownloadStatus.Default)
            {
                process.Abort();
            }
            lock (queueSync)
                Queue.Remove(key);
            // Closes the gap left by the removed position.
            CorrectIndices();
            OnDownloadRemoved(new DownloadEventArgs(key, process.Properties));
        }

        /// <summary>
        /// An iterator: nothing is removed until the caller enumerates, each removal happens as its
        /// key is yielded, and CorrectIndices runs only when enumeration completes.
        /// </summary>
        public IEnumerable<Guid> RemoveAllSuccessful()
        {
            // Materialised with ToList, because removing entries while enumerating the dictionary
            // itself would throw InvalidOperationException.
            var successfulDownloads = Queue.Values.Where(pr => pr.Status == DownloadStatus.Finished).ToList();
            foreach (var download in successfulDownloads)
            {
                lock (queueSync)
                    Queue.Remove(download.Key);
                OnDownloadRemoved(new DownloadEventArgs(download.Key, download.Properties));
                yield return download.Key;
            }
            CorrectIndices();
        }

        /// <summary>
        /// Renumbers by current order without gaps, for example positions 1, 3 and 4 become 1, 2
        /// and 3.
        /// </summary>
        private void CorrectIndices()
        {
            // calibrate positions
            int pos = 0;
            foreach (var process in Queue.Values.OrderBy(p => p.Position))
            {
                process.Position = ++pos;
            }
        }

        public bool IsRegistered(Guid key) => Queue.ContainsKey(key);
        public void PauseDownload(Guid key) => Queue[key].Pause();
        public void StopDownload(Guid key) => Queue[key].Abort();
        /// <summary>
        /// Does not call Start. Only the timer tick calls Start on a queued download.
        /// </summary>
        public void StartDownload(Guid key) => Queue[key].Wait();

        /// <summary>
        /// Synchronized locks this object only for the call, but Where is deferred, so the filter
        /// runs when the caller enumerates, after the lock is released.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public IEnumerable<IDownloadProcess> Query(Func<IDownloadProcess, bool> callBack)
        {
            return Queue.Values.Where(callBack);
        }

        public DownloadStatus QueryStatus(Guid key)
        {
            IDownloadProcess pr = null;
            Queue.TryGetValue(key, out pr);
            // An unknown key returns Default, the same value as an unstarted download.
            return pr != null ? pr.Status : DownloadStatus.Default;
        }

        public ILog QueryLog(Guid key) => Queue[key].Log;
        public bool MoveUp(Guid key) => Move(key, -1);
        public bool MoveDown(Guid key) => Move(key, 1);
        /// <summary>
        /// False when the process has no connection information yet.
        /// </summary>
        public bool SupportRanges(Guid key) => Queue[key].ConnectionInformation?.SupportRanges ?? false;

        /// <summary>
        /// Range-capable downloads are paused so they can later continue from their offset. The
        /// rest are aborted, since without range support the transfer could not continue from where
        /// it stopped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void StopQueue()
        {
            // Setting this flag stops the timer from starting any new download. The started
            // downloads are read from the queue, since the timer rebuilds ActiveDownloads on its
            // own thread.
            Terminating = true;
            foreach (var process in Queue.Values.Where(p => p.Status == DownloadStatus.Started))
            {
                if (process.ConnectionInformation != null && process.ConnectionInformation.SupportRanges)
                {
                    // Read before Pause, which may change Status, so the saved PreviousStatus
                    // records the status the download had before pausing.
                    DownloadStatus prev = process.Status;
                    process.Pause();
                    process.Properties.State.PreviousStatus = prev;
                }
                else
                {
                    process.Abort();
                }
            }
        }

        public DownloadProperties QueryProperties(Guid key) => Queue[key].Properties;

        public void ReplaceProperties(Guid key, DownloadProperties properties)
        {
            Queue[key].Properties = properties;
        }

        /// <summary>
        /// Swaps positions with the neighbour in the direction of shift. Example: moving position 2
        /// up gives the neighbour at 1 position 2 and this one position 1. At the top or bottom it
        /// returns false and raises nothing. Only the moved process raises a position event.
        /// </summary>
        private bool Move(Guid key, int shift)
        {
            var process = Queue[key];
            var positionIsValid = shift > 0 ? process.Position != Queue.Count : process.Position != 1;
            if (positionIsValid)
            {
                var neighbour = Queue.Values.FirstOrDefault(other => other.Position == process.Position + shift);
                if (neighbour != null)
                {
                    neighbour.Position = process.Position;
                }
                process.Position += shift;
                OnDownloadPositionChanged(new DownloadPositionEventArgs(process.Key, process.Position));
            }
            return positionIsValid;
        }

        private IDownloadProcess FetchProcess()
        {
            // fetch the next potential process:
            // get the first one with lowest index and either with not-started or either auto restart 
            // failed download is enabled. 
            IDownloadProcess preffered = null;
            // query settings
            bool autoRestart = Config.Query<QueueManagerOptions>().AutoRestartFailed;

            // A copy taken under queueSync, since downloads are added and removed meanwhile on
            // the window's thread.
            IDownloadProcess[] queued;
            lock (queueSync)
                queued = Queue.Values.ToArray();

            // Deferred query over the snapshot, evaluated once by Count and again by Max.
            var started = queued.Where(p => p.Status == DownloadStatus.Started);
            var count = started.Count();
            // MaxPriority is 1 when nothing is started, and otherwise the highest priority value
            // among started downloads.
            Statistics.MaxPriority = count == 0 ? 1 : started.Max(p => (int)p.Properties.GeneralOptions.Priority);
            // Cleared here and refilled below, so the list always reflects this tick's snapshot.
            ActiveDownloads.Clear();

            List<IDownloadProcess> sortedList = new List<IDownloadProcess>();
            sortedList.AddRange(queued.OrderBy(p => p.Position));
            foreach (var process in sortedList)
            {
                // A Default process, or a Failed one when auto-restart is on, is chosen only if
                // nothing has been chosen yet, so the lowest position wins.
                if (preffered == null && (process.Status == DownloadStatus.Default ||
                    (process.Status == DownloadStatus.Failed && autoRestart)))
                {
                    preffered = process;
                }
                else if (process.Status == DownloadStatus.Started)
                {
                    // Started downloads are collected at every position, whether or not a
                    // candidate was already chosen.
                    ActiveDownloads.Add(process);
                    CalculateStatistics(process);
                }
            }
            return preffered;
        }

        /// <summary>
        /// Each call counts one download. Any priority other than High or Normal is counted as Low.
        /// </summary>
        private void CalculateStatistics(IDownloadProcess pr)
        {
            // overall download statistics 
            Statistics.ActiveDownloadsAll++;
            Statistics.ActiveConnectionsAll += pr.ActiveConnectionsCount;
            // statistic per each priority class
            if (pr.Priority == DownloadPriority.High)
            {
                Statistics.ActiveDownloadsHighPriority++;
                Statistics.ActiveConnectionsHighPriority += pr.ActiveConnectionsCount;
            }
            else if (pr.Priority == DownloadPriority.Normal)
            {
                Statistics.ActiveDownloadsNormalPriority++;
                Statistics.ActiveConnectionsNormalPriority += pr.ActiveConnectionsCount;
            }
            else
            {
                Statistics.ActiveDownloadsLowPriority++;
                Statistics.ActiveConnectionsLowPriority += pr.ActiveConnectionsCount;
            }
            // statistics of time sharing download
            if (pr.ActiveConnectionsCount == 1 && pr.Priority < (DownloadPriority)Statistics.MaxPriority)
            {
                Statistics.SingleConnectionDownloads++;
            }
            else if (pr.ActiveConnectionsCount > 1 && pr.Priority == (DownloadPriority)Statistics.MaxPriority)
            {
                Statistics.MultipleConnectionsDownloads++;
            }
        }

        /// <summary>
        /// Does nothing when Definition is null.
        /// </summary>
        public void ApplyQueueChanges()
        {
            // The saved list is replaced with the current queue's properties in position order,
            // the order the queue file is read back in.
            if (Definition != null)
            {
                Definition.Downloads.Clear();
                foreach (var d in Queue.Values.OrderBy(p => p.Position))
                {
                    Definition.Downloads.Add(d.Properties);
                }
            }
        }

        /// <summary>
        /// Assigning a different definition, including null, empties the queue without raising
        /// removal events. Reassigning the same object keeps the queue.
        /// </summary>
        public QueueDefinition Definition
        {
            get
            {
                return _definition;
            }
            set
            {
                if (value != _definition)
                {
                    Queue.Clear();
                }
                _definition = value;
            }
        }
        private QueueDefinition _definition;

        /// <summary>
        /// Double-checked locking on the type object, so only the first access constructs the
        /// manager and starts its timer.
        /// </summary>
        public static QueueManager Instance
        {
            get
            {
                if (_instance is null)
                {
                    lock (typeof(QueueManager))
                    {
                        if (_instance is null)
                            _instance = new QueueManager();
                    }
                }

                return _instance;
            }
        }
        private static QueueManager _instance;

        /// <summary>
        /// Synchronized on this object, so two saves cannot interleave the copy and the write.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void Save()
        {
            ApplyQueueChanges();
            if (Definition != null)
            {
                Definition.Save();
            }
        }

        /// <summary>
        /// Named handlers, so that RemoveDownload can detach them again.
        /// </summary>
        private void OnProcessStatusChanged(object sender, EventArgs e)
        {
            ProcessStatusChanged((IDownloadProcess)sender);
        }

        private void OnProcessTagChanged(object sender, EventArgs e)
        {
            // First throws InvalidOperationException when no queued process holds the options
            // object that raised the event.
            var process = Queue.Values.First(p => p.Properties.GeneralOptions == sender);
            OnDownloadTagChanged(new DownloadEventArgs(process.Key, process.Properties));
        }

        /// <summary>
        /// Statuses not listed here, such as Default, raise no event.
        /// </summary>
        private void ProcessStatusChanged(IDownloadProcess process)
        {
            if (process.Status == DownloadStatus.Finished)
                OnDownloadCompleted(new DownloadEventArgs(process.Key, process.Properties));
            else if (process.Status == DownloadStatus.Failed)
                OnDownloadFailed(new DownloadEventArgs(process.Key, process.Properties));
            else if (process.Status == DownloadStatus.Paused || process.Status == DownloadStatus.Aborted ||
                process.Status == DownloadStatus.Removed)
                OnDownloadStopped(new DownloadEventArgs(process.Key, process.Properties));
            else if (process.Status == DownloadStatus.Started)
                OnDownloadStarted(new DownloadEventArgs(process.Key, process.Properties));
        }

        /// <summary>
        /// Each event is raised synchronously on the thread that calls its On method, so for status
        /// changes that is whichever thread changed the process status.
        /// </summary>
        public event EventHandler<DownloadEventArgs> DownloadTagChanged;
        private void OnDownloadTagChanged(DownloadEventArgs e)
        {
            DownloadTagChanged?.Invoke(this, e);
        }

        public event EventHandler<DownloadEventArgs> DownloadStarted;
        private void OnDownloadStarted(DownloadEventArgs e)
        {
            DownloadStarted?.Invoke(this, e);
        }

        public event EventHandler<DownloadEventArgs> DownloadAdded;
        private void OnDownloadAdded(DownloadEventArgs e)
        {
            DownloadAdded?.Invoke(this, e);
        }

        public event EventHandler<DownloadEventArgs> DownloadRemoved;
        private void OnDownloadRemoved(DownloadEventArgs e)
        {
            DownloadRemoved?.Invoke(this, e);
        }

        public event EventHandler<DownloadEventArgs> DownloadCompleted;
        private void OnDownloadCompleted(DownloadEventArgs e)
        {
            DownloadCompleted?.Invoke(this, e);
        }

        public event EventHandler<DownloadEventArgs> DownloadFailed;
        private void OnDownloadFailed(DownloadEventArgs e)
        {
            DownloadFailed?.Invoke(this, e);
        }

        public event EventHandler<DownloadEventArgs> DownloadStopped;
        private void OnDownloadStopped(DownloadEventArgs e)
        {
            DownloadStopped?.Invoke(this, e);
        }

        public event EventHandler<DownloadPositionEventArgs> DownloadPositionChanged;
        private void OnDownloadPositionChanged(DownloadPositionEventArgs e)
        {
            DownloadPositionChanged?.Invoke(this, e);
        }
    }
}
