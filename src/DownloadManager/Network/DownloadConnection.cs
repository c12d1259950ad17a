#region Using Directives

using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DWLManager.Logging;
using DWLManager.Startup.ExceptionHandling;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;

#endregion

namespace DWLManager.DownloadManager.Network {
    /// <summary>
    /// Describes a download connection used to perform a download operation with the server for a specified segment of data.
    /// </summary>
    public abstract class DownloadConnection : DownloadTask, IDownloadConnection {
        private const int SECTION_SIZE = 100000;

        private volatile bool terminating;

        protected DownloadConnection(IDownloadProcess process)
            : base(process) {
        }
        ~DownloadConnection() {
            this.Close();
        }

        #region IDownloadConnection Members

        /// <summary>
        /// Gets the time stamp of the last active operation.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        protected IDownloadResponse Response { get; set; }

        protected Stream ResponseStream { get; set; }

        /// <summary>
        /// Gets a value indicating whether the connection has been completed yet.
        /// </summary>
        public bool Complete { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the connection is active.
        /// </summary>
        public bool Active { get; private set; }

        /// <summary>
        /// Gets the segment this connection is dealing with.
        /// </summary>
        public Segment Segment { get; private set; }

        /// <summary>
        /// Assigns the segment this connection is going to download.
        /// </summary>
        public virtual void Initialize(Segment segment) {
            this.Segment = segment;
        }

        /// <summary>
        /// Starts downloading the segment.
        /// </summary>
        public virtual void Start(IDownloadResponse response) {
            // Raises Active and clears any earlier Stop request together, so a restarted
            // connection does not stop at once on a stale flag.
            this.terminating = !(this.Active = true);

            this.ResponseStream = this.ObtainResponseStream(response);

            // Runs after the stream is obtained and before the null check, so subclasses can
            // inspect the response even when no stream came back.
            this.AnalyzeResponse(response);

            if (this.ResponseStream == null)
                throw new NotSupportedException();

            // Starts the read loop; each section schedules the next one from ProcessReadResult
            // until the segment is full, the stream ends or a stop is seen.
            this.AsParallel(this.ProcessSection);
        }

        protected abstract Stream ObtainResponseStream(IDownloadResponse response);

        protected virtual void AnalyzeResponse(IDownloadResponse response) {
        }

        /// <summary>
        /// Requests the connection with a remote server to be broken.
        /// </summary>
        public virtual void Stop() {
            // Only sets a flag; the stream is closed at the next write attempt in SafeExecute, so
            // a read in progress can finish first.
            this.terminating = true;
        }

        /// <summary>
        /// Breaks connection with a remote server.
        /// </summary>
        protected virtual void InternalStop() {
            // Checked outside and again inside the lock so the common case avoids locking and two
            // callers cannot close the same stream twice.
            if (this.ResponseStream != null)
                lock (this.SyncRoot) {
                    if (this.ResponseStream != null) {
                        this.ResponseStream.Close();
                        this.ResponseStream = null;
                    }
                }

            this.Active = false;
        }

        /// <summary>
        /// Occurs when the connection has been completed.
        /// </summary>
        public event EventHandler Finished;

        protected virtual void OnFinished() {
            EventHandler handler = this.Finished;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when an error has been occurred.
        /// </summary>
        public event EventHandler<ConnectionErrorEventArgs> ErrorOccured;

        protected virtual void OnErrorOccured(ConnectionErrorEventArgs e) {
            EventHandler<ConnectionErrorEventArgs> handler = this.ErrorOccured;

            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Core

        protected virtual int SectionSize {
            get { return DownloadConnection.SECTION_SIZE; }
        }

        /// <summary>
        /// Sealed as empty: the connection drives its own work through Start and Stop instead of
        /// the task hooks.
        /// </summary>
        protected sealed override void OnStart() {
        }
        protected sealed override void OnStop() {
        }

        /// <summary>
        /// A failed read is reported as a connection error, so the segment is tried again
        /// instead of being taken as finished.
        /// </summary>
        protected override void OnFailed(Exception ex) {
            if (this.Active)
                this.Fail(ex, false);
        }

        /// <summary>
        /// Reads the next section of data from the remote stream.
        /// </summary>
        private void ProcessSection() {
            byte[] buffer = new byte[this.SectionSize];

            int read = 0;

            // The read and the result handling are queued as two separate steps, in order. A read
            // never goes past the end of the segment, since the response may hold more.
            this.BeginInvoke(delegate {
                this.TimeStamp = DateTime.Now;
                read = this.ReadStream(buffer, 0, (int)Math.Min(buffer.Length, this.Segment.Length - this.Segment.Read));
            });

            this.BeginInvoke(() => this.ProcessReadResult(read, buffer));
        }

        protected virtual bool AnalyzeSection(byte[] buffer) {
            return true;
        }

        /// <summary>
        /// Processes the number of bytes read from a remote stream.
        /// </summary>
        protected virtual void ProcessReadResult(int read, byte[] buffer) {
            IConnectionInformation info = this.Process.ConnectionInformation;

            // Without connection information the download cannot go on, so the connection stops
            // quietly rather than raising an error.
            if (info == null) {
                this.InternalStop();

                return;
            }

            // A zero-byte read means the stream ended, or ReadStream found no readable stream;
            // both finish the segment, unless a segment of known length ended short, which is a
            // failed read.
            if (read == 0) {
                if (!info.ChunkedMode && this.Segment.Read < this.Segment.Length)
                    throw new EndOfStreamException();
                this.FinilizeConnection();

                return;
            }

            int timeout = 0;

            if (this.AnalyzeReadResult(read)) {
                if (read > 0) {
                    // Writes at Offset + Read, so each segment fills its own range of the file. A
                    // false result means a stop or a failure already ended the connection.
                    if (!this.SafeExecute(() => this.State.File.Write(buffer, read, this.Segment.Offset + this.Segment.Read), true))
                        return;

                    // TimeStamp is set when the section's read begins, so the span is the time of
                    // that read and write.
                    TimeSpan waitSpan = DateTime.Now - this.TimeStamp;

                    // The pause before the next section is the sum of the priority delay and the
                    // traffic delay, both in milliseconds.
                    timeout = this.CorrectPriority(waitSpan) + this.CorrectTrafficUsage(waitSpan, read);

                    // Advanced only after a successful write, so Read never counts bytes that are
                    // not on disk.
                    this.Segment.Read += read;

                    this.Process.Indicator.ReportStep(State.BytesRead, read);
                }

                // Equality is the completion test; reads stop at the end of the segment.
                if (this.Segment.Read == this.Segment.Length) {
                    this.FinilizeConnection();

                    return;
                }

                Thread.Sleep(timeout);

                this.ProcessSection();
            }
        }

        protected virtual bool AnalyzeReadResult(int read) {
            return true;
        }

        /// <summary>
        /// Returns false when the call did not run or failed. When critical, the failure is
        /// reported through ErrorOccured.
        /// </summary>
        protected virtual bool SafeExecute(MethodInvoker callBack, bool critical) {
            try {
                if (this.terminating) {
                    this.InternalStop();

                    return false;
                }

                callBack();

                return true;
            }
            catch (Exception ex) {
                // Errors after the connection has gone inactive are swallowed, so a stopped
                // connection reports nothing.
                if (this.Active) {
                    if (this.ResponseStream != null) {
                        lock (this.SyncRoot)
                            if (this.ResponseStream != null) {
                                try {
                                    this.ResponseStream.Close();
                                }
                                catch (System.Net.WebException e) {
                                    ExceptionManager.Log(e, this.Properties.Url);
                                }

                                this.ResponseStream = null;
                            }
                    }

                    this.Fail(ex, critical);
                }

                return false;
            }
        }

        private int ReadStream(byte[] buffer, int offset, int length) {
            Stream stream = this.ResponseStream;

            // A missing or unreadable stream reads as zero bytes, which the caller treats as the
            // end of the segment.
            if ((stream == null) || !stream.CanRead)
                return 0;

            return stream.Read(buffer, offset, length);
        }

        protected virtual int CorrectTrafficUsage(TimeSpan waitSpan, int read) {
            TrafficUsage usage = Config.Query<QueueManagerOptions>().TrafficUsage;
            int count = QueueManager.Instance.Statistics.ActiveDownloadsAll;

            // No active downloads, no limit (None) or no cap (Extreme) means no delay.
            if ((count == 0) || (usage == TrafficUsage.None) || (usage == TrafficUsage.Extreme))
                return 0;

            if (this.TimeStamp == default(DateTime))
                return 0;

            // Bytes read divided by the allowed bytes per millisecond, minus time already spent.
            // E.g. usage 1000000, 2 downloads: 1000000/2/1000 = 500 per ms; a 100000-byte read
            // needs 200 ms, so with 50 ms elapsed it sleeps 150 ms.
            int delay = read / ((int)usage / count / 1000) - (int)waitSpan.TotalMilliseconds;

            return (delay <= 0) ? 0 : delay;
        }

        protected virtual int CorrectPriority(TimeSpan waitSpan) {
            // Floored at 1 ms so the products below are never zeroed by a short span.
            int currentSpan = ((int)waitSpan.TotalMilliseconds <= 0) ? 1 : (int)waitSpan.TotalMilliseconds;
            int priorityBase = (this.Properties.GeneralOptions.Priority == DownloadPriority.Low) ? 5 :
                ((this.Properties.GeneralOptions.Priority == DownloadPriority.Normal) ? 2 : 0);

            // Delay grows with the number of other active downloads. E.g. Low (base 5), 1 high
            // and 2 normal active, 10 ms span: 1*5*2*10 + 2*5*10 = 200 ms. Normal skips the second
            // term; High has base 0 and never waits.
            int weightOffset =
                QueueManager.Instance.Statistics.ActiveDownloadsHighPriority * priorityBase * 2 * currentSpan +
                QueueManager.Instance.Statistics.ActiveDownloadsNormalPriority * priorityBase * currentSpan * (this.Properties.GeneralOptions.Priority != DownloadPriority.Normal ? 1 : 0);

            return !(weightOffset > 0) ? 0 : weightOffset;
        }

        protected virtual void FinilizeConnection() {
            // Closes the stream and response first, so the file range is released before listeners
            // learn the segment is done.
            this.Dispose();

            this.Process.Log.AddEntry(LogEntryType.Trace, "Downloads.SegmentDownloaded", this.Segment.Id, this.Segment.Offset, this.Segment.Offset + this.Segment.Length);

            // Sets Complete and clears Active in one step before Finished fires, so handlers see
            // the final state.
            this.Active = !(this.Complete = true);

            this.OnFinished();
        }

        protected virtual void Fail(Exception ex, bool critical) {
            // Releases network resources before the error is raised, so handlers may restart or
            // reassign the segment.
            this.Dispose();
            this.Active = false;

            this.OnErrorOccured(new ConnectionErrorEventArgs(ex, critical));
        }

        #endregion

        /// <summary>
        /// Shared by Dispose and the finalizer. Process may be null while finalizing, hence the
        /// guarded URL.
        /// </summary>
        protected void Close() {
            if (this.ResponseStream != null) {
                try {
                    this.ResponseStream.Close();
                }
                catch (Exception e) {
                    ExceptionManager.Log(e, this.Process != null ? this.Process.Properties.Url : null);
                }

                this.ResponseStream = null;
            }

            if (this.Response != null) {
                this.Response.Dispose();
                this.Response = null;
            }
        }

        public virtual void Dispose() {
            this.Close();

            // Close has already run, so the finalizer must not repeat it.
            GC.SuppressFinalize(this);
        }
    }
}
