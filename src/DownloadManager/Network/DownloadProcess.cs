/*
 * Runs one segmented download. Start resets the counters and hands InitialStart to a background
 * run through the Parallel base. That run picks an adapter and protocol, asks a server connection
 * for content information, creates or reopens the destination file, and builds one connection
 * object per unfinished segment without opening any. AddConnection and DropConnection then open or
 * stop one connection at a time, with the Busy flag guarding them. Connection Finished and
 * ErrorOccured events feed back into the counters and into ChangeStatus, which records status,
 * updates the indicator, cleans up and raises StatusChanged. Properties.State carries segments,
 * file, byte counts and error count across runs and resumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DWLManager.Core.Network;
using DWLManager.Workspace.ComponentModel;
using DWLManager.DownloadManager.Presentation;
using DWLManager.Logging;
using DWLManager.DownloadManager.Configuration;
using DWLManager.Configuration;
using DWLManager.Startup.ExceptionHandling;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.FileSystem;
using DWLManager.Core.Runtime;
namespace DWLManager.DownloadManager.Network
{
	/// <summary>
	/// Download command implementation
	/// </summary>
	public sealed class DownloadProcess : Parallel, IDownloadProcess
	{
		/// <summary>
		/// Fired when status changes
		/// </summary>
		public event EventHandler StatusChanged;
		/// <summary>
		/// Fired when queue position changes
		/// </summary>
		public event EventHandler PositionChanged;
		/// <summary>
		/// Counts restarts requested by the server within one run. ChangeStatus(Started) resets it
		/// to 0, and InitialStart gives up once it reaches 10.
		/// </summary>
		private int _maximumReconnect;
		/// <summary>
		/// Cap on connections. The setter keeps it at least 1, and the getter can lower it for good
		/// to the adapter's maximum.
		/// </summary>
		private int _maximumConnections;
		/// <summary>
		/// Maximum reconnections available
		/// </summary>
		public int MaximumReconnect {
			get { return this._maximumReconnect; }
			set { this._maximumReconnect = value; }
		}
		/// <summary>
		/// Maximum connections available
		/// </summary>
		public int MaximumConnections {
			// Returns min(Connections.Count, cap) when both are non-zero, and otherwise the cap.
			// Example with cap 8, 5 connections and 2 complete: result is 3, which is below 8, so
			// it becomes 5; 5 <= 8, so 5 is returned. With cap 4 and 10 connections, 4 is returned
			// whatever the complete count is.
			get {
				if (this.Adapter != null) {
					int? adapterMaximum = this.Adapter.MaximumConnections;
					// A lower adapter limit overwrites the stored cap, so later reads keep the
					// smaller value even if the adapter changes.
					if ((adapterMaximum != null) && ((adapterMaximum.Value < this._maximumConnections))) {
						this._maximumConnections = adapterMaximum.Value;
					}
				}
				int result = 0;
				if (this.Connections != null && this.Connections.Count != 0 && this._maximumConnections != 0) {
					result = (this.Connections.Count - this.CompleteConnectionsCount);
					if (result < this._maximumConnections) {
						// Remaining can never exceed Connections.Count, so this effectively
						// replaces the remaining count with the total connection count.
						result = ((result >= this.Connections.Count) ? (result) : (this.Connections.Count));
					}
				}
				if ((result != 0) && ((result <= _maximumConnections))) {
					return result;
				}
				return _maximumConnections;
			}
			// The clamp keeps the cap from reaching 0 when OpenConnection decrements it after web
			// errors.
			private set { this._maximumConnections = Math.Max(1, value); }
		}
		/// <summary>
		/// Log for an operation
		/// </summary>
		internal LogHelper Logger { get; private set; }
		/// <summary>
		/// Certificate manager
		/// </summary>
		internal CertificateManager CertificateManager { get; private set; }
		/// <summary>
		/// Number of active connections
		/// </summary>
		public int ActiveConnectionsCount { get; private set; }
		/// <summary>
		/// Number of completed connections
		/// </summary>
		public int CompleteConnectionsCount { get; private set; }
		/// <summary>
		/// Last connection currently reported
		/// </summary>
		internal int LastOpenedConnectionReport { get; private set; }
		/// <summary>
		/// Download priority
		/// </summary>
		public DownloadPriority Priority {
			// Read live from the options on every access, so priority changes show up at once.
			get { return Properties.GeneralOptions.Priority; }
		}
		/// <summary>
		/// Is server busy
		/// </summary>
		public bool Busy { get; private set; }
		/// <summary>
		/// Connection information
		/// </summary>
		public IConnectionInformation ConnectionInformation { get; private set; }
		/// <summary>
		/// Adapter providing platform-specific functionality
		/// </summary>
		public IDownloadAdapter Adapter { get; private set; }
		/// <summary>
		/// Key for application object storage
		/// </summary>
		public Guid Key { get; private set; }
		/// <summary>
		/// User interface for an operation
		/// </summary>
		public IProgressIndicator Indicator { get; private set; }
		/// <summary>
		/// Properties of download
		/// </summary>
		public DownloadProperties Properties { get; set; }
		/// <summary>
		/// Execution status for an operation
		/// </summary>
		public DownloadStatus Status { get; private set; }
		/// <summary>
		/// Initializes a new instance of the DownloadProcess class
		/// </summary>
		public DownloadProcess()
		{
			// This list is filled by InitializeSegments and emptied by Clean, so each run rebuilds
			// its connections.
			this.Connections = new List<IDownloadConnection>();
			this.CertificateManager = new CertificateManager();
		}
		/// <summary>
		/// Download connections
		/// </summary>
		public List<IDownloadConnection> Connections { get; private set; }
		/// <summary>
		/// Log data for an operation
		/// </summary>
		public ILog Log { get; private set; }
		/// <summary>
		/// Initializes an operation
		/// </summary>
		public void Initialize(Guid key, DownloadProperties properties, ILog log, IProgressIndicator indicator, IVirtualFileSystem fileSystem)
		{
			// Initialize has to run before Start: Start, the logger and file creation all depend
			// on these members.
			FileSystem = fileSystem;
			Key = key;
			Properties = properties;
			Log = log;
			LogHelper logger = new LogHelper(Log);
			logger.ResourcePrefix = "Downloads";
			Logger = logger;
			Indicator = indicator;
			// Restores the status persisted by ChangeStatus, so a reloaded download shows where it
			// stopped.
			Status = properties.State.PreviousStatus;
			// The indicator gets earlier progress only when segments exist and some bytes have
			// already been read.
			if (properties.State.Segments.Count > 0 && properties.State.BytesRead > 0) {
				Indicator.Initialize(properties.State.ContentLength, Properties.State.StartTime, Properties);
				Indicator.ReportStep(properties.State.BytesRead, 0);
			}
			Indicator.ChangeAttribute(ProgressAttribute.Status, Properties.State.PreviousStatus);
			Indicator.ChangeAttribute(ProgressAttribute.Priority, Properties.GeneralOptions.Priority);
			// These handlers are added on each Initialize call. They keep the indicator and the
			// connection cap in step with option changes.
			Properties.GeneralOptions.PriorityChanged += (o, e) => Indicator.ChangeAttribute(ProgressAttribute.Priority, Properties.GeneralOptions.Priority);
			Properties.UrlChanged += (o, e) => Indicator.ChangeAttribute(ProgressAttribute.DownloadDisplay, Properties);
			Properties.GeneralOptions.MaximumConnectionsChanged += (o, e) => MaximumConnections = ((int)Properties.GeneralOptions.MaximumDownloadConnections);
		}
		/// <summary>
		/// Waits operation execution
		/// </summary>
		public void Wait()
		{
			// Default has no case in ChangeStatus, so this only records the status, refreshes the
			// indicator and raises StatusChanged, with no cleanup.
			Indicator.AutoRedraw = true;
			ChangeStatus(DownloadStatus.Default);
		}
		/// <summary>
		/// Starts an operation
		/// </summary>
		public void Start()
		{
			Indicator.AutoRedraw = true;
			// Clearing the redirect makes each run resolve the protocol from the original Url
			// again.
			Properties.RedirectUrl = null;
			CertificateManager.Subscribe(Log);
			// Busy makes AddConnection and DropConnection refuse to act until InitialStart clears
			// it at the end of a successful setup.
			Busy = true;
			Log.Closed = false;
			if (Properties.State == null) {
				Properties.State = new DownloadState();
			}
			// Reapplies the configured cap, undoing any reductions made by web errors or
			// single-segment splits in an earlier run.
			MaximumConnections = ((int)Properties.GeneralOptions.MaximumDownloadConnections);
			CompleteConnectionsCount = 0;
			ActiveConnectionsCount = LastOpenedConnectionReport = 0;
			// Segments already fully read count as complete, so a resume finishes after fewer
			// Finished events. Example: 5 segments with 2 full gives 2 here, and the download
			// finishes after 3 more.
			if (Properties.State != null && Properties.State.Segments != null) {
				foreach (Segment segment in Properties.State.Segments) {
					if (segment.Length == segment.Read) {
						CompleteConnectionsCount++;
					}
				}
			}
			// Status must be Started before the background run, because InitialStart returns
			// immediately otherwise.
			ChangeStatus(DownloadStatus.Started);
			AsParallel(() => InitialStart(false));
		}
		/// <summary>
		/// Pauses operation execution
		/// </summary>
		public void Pause()
		{
			Indicator.AutoRedraw = true;
			Status = DownloadStatus.Paused;
			ChangeStatus(DownloadStatus.Paused);
		}
		/// <summary>
		/// Aborts operation execution
		/// </summary>
		public void Abort()
		{
			Indicator.AutoRedraw = true;
			Status = DownloadStatus.Aborted;
			ChangeStatus(DownloadStatus.Aborted);
		}
		/// <summary>
		/// On restart the existing adapter is reused. Any failure ends the run through
		/// ChangeStatus(Failed) instead of an exception.
		/// </summary>
		private void InitialStart(bool restart)
		{
			// If Pause or Abort runs before this background work starts, the setup is skipped.
			if (Status != DownloadStatus.Started) {
				return;
			}
			if (Properties.State == null) {
				Properties.State = new DownloadState();
			}
			// StartTime feeds both the indicator's rate display and the elapsed time logged on
			// Finished.
			Properties.State.StartTime = DateTime.Now;
			DownloadAdapterAddin adapterData;
			if (!restart || Adapter == null) {
				Adapter = DownloadAdapterManager.ObtainAdapter(Properties.Adapter);
				Adapter.Initialize(this);
				adapterData = DownloadAdapterManager.ObtainAdapterData(Properties.Adapter);
				Logger.ReportInfo("UsingAdapter", adapterData.Name);
			}

			// A redirect URL, once one is recorded, takes precedence over the original URL for
			// protocol lookup and for every request.
			var protocol = DownloadProtocolManager.IdentifyProtocol(Properties.RedirectUrl ?? Properties.Url);
			if (protocol == null) {
				Logger.ReportError("UknownProtocol");
				ChangeStatus(DownloadStatus.Failed);
				return;
			}
			var creator = protocol.Provider.ObtainCreator();
			Logger.ReportInfo("MakeConnection", Properties.Url.Host);
			IServerConnection serverConnection = creator.Create<IServerConnection>(this);
			ConnectionInformation = serverConnection.EstablishConnection();
			if (ConnectionInformation == null) {
				ChangeStatus(DownloadStatus.Failed);
				return;
			}
			// Restarts recurse with the adapter kept. Starting from 0 the counter rises to 10 over
			// ten restarts, and the eleventh NeedRestart marks the download Failed.
			if (ConnectionInformation.NeedRestart) {
				if (MaximumReconnect < 10) {
					MaximumReconnect++;
					Logger.ReportImportant("RestartDownload", Properties.Url.Host);
					InitialStart(true);
				} else {
					ChangeStatus(DownloadStatus.Failed);
				}
				return;
			}
			// The content length is persisted before file creation so the state reflects the
			// server's answer even if file creation fails.
			Properties.State.ContentLength = ConnectionInformation.ContentLength;
			Indicator.Initialize(ConnectionInformation.ContentLength, Properties.State.StartTime, Properties);
			Logger.ReportVerbose("PrepareSegments");
			if (!CreateFile()) {
				ChangeStatus(DownloadStatus.Failed);
				return;
			}

			// Builds the connection objects only. Opening them is left to AddConnection.
			InitializeSegments();
			Logger.ReportVerbose("OpenConnections");
			Indicator.ChangeAttribute(ProgressAttribute.DownloadDisplay, false);
			Busy = false;
		}
		/// <summary>
		/// Changes operation status
		/// </summary>
		/// <param name="value">New status</param>
		private void ChangeStatus(DownloadStatus value)
		{
			// Persisting the status in State lets Initialize restore it on a later load.
			Status = value;
			Properties.State.PreviousStatus = value;
			Indicator.ChangeAttribute(ProgressAttribute.Status, value);
			Indicator.ChangeAttribute(ProgressAttribute.DownloadDisplay, Properties);
			var options = Config.Query<QueueManagerOptions>();
			switch (value) {
			case DownloadStatus.Started:
				Indicator.ReportStep(0, 0);
				Logger.ReportImportant("Started");
				// MinValue marks the download as not completed until Clean stamps the current
				// time.
				Properties.CompletedTime = DateTime.MinValue;
				this.MaximumReconnect = 0;
				break;
			case DownloadStatus.Paused:
				Logger.ReportImportant("Paused");
				Clean(false, false);
				break;
			case DownloadStatus.Aborted:
				Logger.ReportError("Aborted");
				// The state is always closed as non-recoverable on abort. The file is deleted only
				// when the RemoveFile option is AbortedOnly or FailedAborted.
				Clean(true, ((options.RemoveFile == RemoveFileCondition.AbortedOnly) || (options.RemoveFile == RemoveFileCondition.FailedAborted)));
				Indicator.ReportStep(0, 0);
				break;
			case DownloadStatus.Failed:
				Logger.ReportError("Failed");
				// A failure is treated as non-recoverable only when connection info exists, the
				// server lacks range support, and RemoveFile is FailedOnly or FailedAborted. In
				// that case the state is closed for good and the file is deleted; otherwise the
				// partial download is kept for a resume.
				var nonRecovery = ((ConnectionInformation != null) && (!ConnectionInformation.SupportRanges) && ((options.RemoveFile == RemoveFileCondition.FailedOnly) || (options.RemoveFile == RemoveFileCondition.FailedAborted)));
				Clean(nonRecovery, nonRecovery);
				break;
			case DownloadStatus.Finished: {
				TimeSpan elapsed = (DateTime.Now - Properties.State.StartTime);
				// The elapsed span is wrapped as a DateTime from its ticks for logging. For
				// example, 90 seconds becomes 00:01:30 on the first day.
				DateTime time = new DateTime(elapsed.Ticks);
				Logger.ReportSuccess("Finished");
				Logger.ReportInfo("DownloadTook", time);
				// A finished download closes its state as non-recoverable but keeps the file.
				Clean(true, false);
				break;
			}
			}
			// Listeners are notified only after cleanup has run for the new status.
			OnStatusChanged();
		}
		/// <summary>
		/// Cleans all connections and data for restart
		/// </summary>
		private void Clean(bool nonRecovery, bool dropFile)
		{
			// Active connections are stopped before the state is closed, and the list is cleared
			// last, so the next Start builds fresh connections from the persisted segments.
			CertificateManager.Unsubscribe();
			Log.Closed = true;
			StopConnections();
			ActiveConnectionsCount = 0;
			Properties.State.Close(nonRecovery, dropFile);
			Properties.CompletedTime = DateTime.Now;
			Connections.Clear();
			ConnectionInformation = null;
		}
		/// <summary>
		/// Stops all connections
		/// </summary>
		private void StopConnections()
		{
			// Only active connections are stopped. Idle or completed ones are simply dropped by
			// the Clear in Clean.
			foreach (var connection in Connections.Where(cn => cn.Active)) {
				connection.Stop();
			}
		}
		/// <summary>
		/// Stops a connection
		/// </summary>
		/// <param name="c">Connection</param>
		private bool StopConnection(IDownloadConnection c)
		{
			// The return value tells ChangeActiveConnections whether to decrement the active
			// count.
			if (c.Active) {
				c.Stop();
				Logger.ReportImportant("ConnectionTerminated", c.Segment.Id, c.Segment.Offset, (c.Segment.Offset + c.Segment.Length));
				return true;
			}
			return false;
		}
		/// <summary>
		/// Processes connection complete event
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void ProcessFinishedConnection()
		{
			// Synchronized serializes Finished events on this instance. After Finished, later
			// events are ignored so cleanup does not repeat.
			if (Status == DownloadStatus.Finished) {
				return;
			}
			ActiveConnectionsCount--;
			// Completion is judged by comparing against the segment count, counting segments that
			// were already complete at Start.
			if (++CompleteConnectionsCount >= Properties.State.Segments.Count) {
				ChangeStatus(DownloadStatus.Finished);
			}
		}
		/// <summary>
		/// Processes connection error event
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		private void ProcessConnectionError(object sender, ConnectionErrorEventArgs e)
		{
			try {
				// Busy blocks AddConnection and DropConnection while the error is handled, and the
				// finally block always releases it.
				Busy = true;
				ExceptionManager.Log(e.Exception, this.Properties.Url);
				int segmentId = ((IDownloadConnection)sender).Segment.Id;
				if (e.Critical) {
					Logger.ReportError("SegmentCriticalError", segmentId, e.Exception.Message);
					ChangeStatus(DownloadStatus.Failed);
				} else {
					Logger.ReportError("SegmentError", segmentId, e.Exception.Message);
					// A non-critical error counts toward the persisted error limit. Below the
					// limit, the connection stops counting as active and the method waits
					// RetryTime milliseconds; the log shows seconds, so 5000 appears as 5.
					if (!IsErrorLimitExceeded()) {
						Logger.ReportInfo("SegmentRetry", segmentId, (int)Properties.GeneralOptions.RetryTime / 1000);
						ActiveConnectionsCount--;
						Sleep((int)Properties.GeneralOptions.RetryTime);
					}
				}
			} finally {
				Busy = false;
			}
		}
		/// <summary>
		/// Verifies it's limit counter
		/// </summary>
		private bool IsErrorLimitExceeded()
		{
			// The error count lives in State, so it accumulates across runs. With ErrorLimit 3,
			// the third error marks the download Failed.
			Properties.State.ErrorCount++;
			Logger.ReportImportant("ErrorCount", Properties.State.ErrorCount);
			if (Properties.State.ErrorCount >= (int)Properties.GeneralOptions.ErrorLimit) {
				Logger.ReportError("ErrorLimitExceed", Properties.GeneralOptions.ErrorLimit);
				ChangeStatus(DownloadStatus.Failed);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Opens a connection
		/// </summary>
		private bool OpenConnection(IDownloadConnection c)
		{
			try {
				// The method refuses null or already active connections and does nothing unless
				// the download is Started.
				if ((c == null) || (c.Active) || Status != DownloadStatus.Started) {
					return false;
				}
				var protocol = DownloadProtocolManager.IdentifyProtocol(Properties.RedirectUrl ?? Properties.Url);
				var creator = protocol.Provider.ObtainCreator();
				var client = creator.Create<IDownloadProtocol>(this);
				var config = creator.Create<IDownloadConfiguration>(this);
				var request = client.CreateRequest(Properties.RedirectUrl ?? Properties.Url);
				// The request is prepared in this order: authorization, configuration, negotiation
				// by the protocol and then the adapter, and finally PrepareForDownload, which ties
				// the request to this segment.
				config.Authorize(request);
				config.Configure(request);
				config.Negotiate(request);
				Adapter.Negotiate(request);
				config.PrepareForDownload(request, c.Segment);
				var response = client.ObtainResponse(request);
				c.Start(response);
				// The logged range starts at Offset + Read, so a partly read segment resumes from
				// where it stopped.
				Logger.ReportInfo("ConnectionOpened", c.Segment.Id, c.Segment.Offset + c.Segment.Read, c.Segment.Offset + c.Segment.Length);
				return true;
			} catch (System.Net.WebException ex) {
				ExceptionManager.Log(ex, Properties.Url);
				// Each web error lowers the cap by one below its current effective value. Example:
				// cap 8 with 5 connections reads as 5, so the cap becomes 4. The setter keeps it
				// at least 1.
				MaximumConnections--;
				Logger.ReportError("ErrorShort", ex.Message);
				if (!IsErrorLimitExceeded()) {
					// With no other connection active, the method waits before returning.
					// Otherwise it only logs the terminated segment. Exceptions other than
					// WebException are not caught here.
					if (ActiveConnectionsCount == 0) {
						Logger.ReportWarning("SegmentRetry", c.Segment.Id, (int)Properties.GeneralOptions.RetryTime / 1000);
						Sleep((int)Properties.GeneralOptions.RetryTime);
					} else {
						Logger.ReportWarning("ConnectionTerminated", c.Segment.Id, c.Segment.Offset, (c.Segment.Offset + c.Segment.Length));
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Handles a system exception
		/// </summary>
		/// <param name="ex">Exceptrion to handle</param>
		private void Handle(Exception ex)
		{
			// Any exception handled this way fails the whole download.
			ExceptionManager.Log(ex);
			Logger.ReportError("ErrorShort", ex.Message);
			ChangeStatus(DownloadStatus.Failed);
		}
		/// <summary>
		/// Creates a destination file
		/// </summary>
		private bool CreateFile()
		{
			bool result;
			// Resume mode reopens the file saved in FileLocation. If the file cannot be opened,
			// resume mode is turned off, the segments are cleared, and the method calls itself
			// once to take the new-file branch.
			if (Properties.State.ResumeMode) {
				try {
					Properties.State.File = FileSystem.OpenFile(Properties.State.FileLocation);
				} catch (VirtualFileException ex) {
					Handle(ex);
					Logger.ReportImportant("DifferentFileName");
					return false;
				}
				if (Properties.State.File == null) {
					Logger.ReportError("UnableResume", Properties.State.FileLocation);
					Properties.State.ResumeMode = false;
					Properties.State.Segments.Clear();
					return CreateFile();
				} else {
					Logger.ReportInfo("FileOpened", Properties.State.FileLocation);
				}
				result = true;
			} else {
				string path = this.Properties.GeneralOptions.DownloadPath;
				string qualifier = null;
				// The lambda captures qualifier itself, so it deletes whatever name qualifier
				// holds when it is called.
				Func<bool> deleteExisting = () => {
					if (!this.FileSystem.DeleteFile(qualifier)) {
						this.Logger.ReportError("UnableToOverwrite", qualifier);
						this.Logger.ReportImportant("FileNameChange");
						return false;
					}
					return true;
				};
				// The file name comes from the first available source in this order: the user's
				// NewName, the server's file name, the URL's original string when the local path
				// is longer than one character, and finally a name generated from the content
				// type.
				if (!string.IsNullOrEmpty(this.Properties.NewName)) {
					qualifier = this.FileSystem.QualifierManager.CreateQualifier(path, this.Properties.NewName);
					this.Logger.ReportVerbose("FileNameByUser", this.Properties.NewName);
				} else if (!string.IsNullOrEmpty(this.ConnectionInformation.FileName)) {
					qualifier = this.FileSystem.QualifierManager.CreateQualifier(path, this.ConnectionInformation.FileName);
					this.Logger.ReportVerbose("FileNameByServer", this.ConnectionInformation.FileName);
				} else if (this.Properties.Url.LocalPath.Length > 1) {
					qualifier = this.FileSystem.QualifierManager.CreateQualifier(path, this.Properties.Url.OriginalString);
					this.Logger.ReportVerbose("FileNameDefault", qualifier);
				} else {
					qualifier = this.FileSystem.QualifierManager.GenerateQualifier(path, this.ConnectionInformation.ContentType);
					this.Logger.ReportVerbose("FileNameGenerated", qualifier);
				}
				if (!this.FileSystem.QualifierManager.IsQualifierAvailable(qualifier)) {
					this.Logger.ReportError("FileExists", qualifier);
					var options = Config.Query<QueueManagerOptions>();
					// An existing file is handled according to the ExistingFileAction option.
					// Stop, a refused dialog, a failed delete or a failed name generation all
					// return false, and the caller then marks the download Failed.
					switch (options.ExistingFileAction) {
					case ExistingFileAction.StopDownload:
						Logger.ReportImportant("FileNameChange");
						return false;
					case ExistingFileAction.ShowSelectDialog:
						// Without an interactive qualifier manager, no dialog can be shown, so
						// this behaves like StopDownload.
						if (!FileSystem.QualifierManager.IsInteractive) {
							Logger.ReportImportant("FileNameChange");
							return false;
						} else {
							string newQualifier;
							switch (FileSystem.QualifierManager.ChooseQualifier(qualifier, Properties.GetDisplayName(), out newQualifier)) {
							case VirtualFileChooseResult.Failed:
								Logger.ReportImportant("FileNameChange");
								return false;
							case VirtualFileChooseResult.Overwrite:
								if (!deleteExisting()) {
									return false;
								}
								break;
							case VirtualFileChooseResult.Qualifier:
								qualifier = newQualifier;
								break;
							}
						}
						break;
					case ExistingFileAction.Overwrite:
						if (!deleteExisting()) {
							return false;
						}
						break;
					case ExistingFileAction.Autogenerate:
						try {
							// The new name is generated from the clashing name rather than from
							// the download path.
							qualifier = FileSystem.QualifierManager.GenerateQualifier(qualifier, ConnectionInformation.ContentType);
						} catch (Exception e) {
							Handle(e);
							Logger.ReportImportant("FileNameChange");
							return false;
						}
						break;
					}
				}
				// In chunked mode the length is not known in advance, so the file is created
				// without a size.
				long? contentLength = ConnectionInformation.ChunkedMode ? (long?)null : this.ConnectionInformation.ContentLength;
				try {
					if (contentLength.HasValue) {
						Properties.State.File = FileSystem.CreateFile(qualifier, contentLength.Value);
					} else {
						Properties.State.File = FileSystem.CreateFile(qualifier);
					}
				} catch (VirtualFileException ex) {
					Handle(ex);
					Logger.ReportImportant("DifferentFileName");
					return false;
				}
				if (Properties.State.File == null) {
					Logger.ReportImportant("FileNameChange");
					return false;
				} else {
					// FileLocation is stored only after the file is created, which a later resume
					// needs in order to reopen it.
					Properties.State.FileLocation = qualifier;
					Logger.ReportVerbose("FileCreated", qualifier);
				}
				result = true;
			}
			return result;
		}
		/// <summary>
		/// Initializes file fragmentation
		/// </summary>
		private void InitializeSegments()
		{
			// Persisted segments are kept as they are. New ones are made only for a fresh
			// download.
			if (Properties.State.Segments.Count == 0) {
				Properties.State.Segments.AddRange(SplitSegments());
				Logger.ReportVerbose("SegmentsCreatedReport", Properties.State.Segments.Count);
			}
			foreach (Segment segment in Properties.State.Segments) {
				// Connections are made only for unfinished segments, so the connection count can
				// be lower than the segment count.
				if (segment.Read != segment.Length) {
					var protocol = DownloadProtocolManager.IdentifyProtocol((Properties.RedirectUrl ?? Properties.Url));
					var creator = protocol.Provider.ObtainCreator();
					IDownloadConnection connection = creator.Create<IDownloadConnection>(this);
					connection.Initialize(segment);
					connection.Finished += (s, e) => ProcessFinishedConnection();
					connection.ErrorOccured += ProcessConnectionError;
					Connections.Add(connection);
				}
			}
			Logger.ReportVerbose("FragmentationFinished");
		}
		/// <summary>
		/// Split file for fragmentation
		/// </summary>
		private System.Collections.Generic.IEnumerable<Segment> SplitSegments()
		{
			// The iterator is lazy: the whole body, including the final cap change, runs while
			// AddRange enumerates it.
			if (ConnectionInformation != null) {
				DataSize contentLength = (DataSize)ConnectionInformation.ContentLength;
				int accelerateThresold = (int)(Config.Query<QueueManagerOptions>()).AccelerateFileSize;
				int maximumChunks = 10;
				// Files under 40 MB split into MaximumConnections chunks, which is the cap because
				// Connections is empty here. Files over 100 MB split into MB/10 chunks, and sizes
				// in between into 10. The count is capped at 50, so 200 MB gives 20 chunks.
				if (contentLength.MegaBytes < 40f) {
					maximumChunks = MaximumConnections;
				} else if (contentLength.MegaBytes > 100f) {
					maximumChunks = (int)((contentLength.MegaBytes) / 10f);
				}
				maximumChunks = Math.Min(50, maximumChunks);
				// Splitting happens only above the AccelerateFileSize threshold, outside chunked
				// mode, with range support and a cap above 1. Otherwise contentSize is the whole
				// length.
				long contentSize = (((long)contentLength > accelerateThresold) && !ConnectionInformation.ChunkedMode && ConnectionInformation.SupportRanges && (MaximumConnections > 1)) ? (long)contentLength / maximumChunks : (long)contentLength;
				long offset = 0;
				for (int i = 0; i < (((long)contentLength == contentSize) ? 1 : maximumChunks); i++) {
					// The last chunk takes the remainder. Example: 1,000,003 bytes with cap 4
					// gives a size of 250000, offsets 0, 250000, 500000 and 750000, and a last
					// length of 250003.
					yield return new Segment(i + 1, offset, (i == maximumChunks - 1) ? ((long)contentLength) - offset : contentSize);
					offset += contentSize;
				}
				if ((long)contentLength == contentSize) {
					// A single-segment download is limited to one connection.
					MaximumConnections = 1;
				}
			}
		}
		/// <summary>
		/// Changes status of all network connections
		/// </summary>
		/// <param name="open">Open connections, otherwise close</param>
		private void ChangeActiveConnections(bool open)
		{
			try {
				// Opening picks the first idle, incomplete connection. Closing picks the last
				// active one, so connections are added and dropped from opposite ends of the list.
				var connection = open ? Connections.FirstOrDefault(c => !c.Active && !c.Complete) : Connections.Reverse<IDownloadConnection>().FirstOrDefault(c => c.Active);
				if (connection != null && !open && StopConnection(connection)) {
					ActiveConnectionsCount--;
				} else if (connection != null && OpenConnection(connection)) {
					ActiveConnectionsCount++;
				}
				ReportOpenedConnections();
				Indicator.ChangeAttribute(ProgressAttribute.Connections, ActiveConnectionsCount);
			} finally {
				// This releases the Busy flag set by AddConnection or DropConnection, even if
				// opening throws.
				Busy = false;
			}
		}
		/// <summary>
		/// Adds a connection
		/// </summary>
		public bool AddConnection()
		{
			if (this.Busy) {
				return false;
			}
			bool result;
			if (Connections.Count > 0) {
				// A connection is added only while the active count is below the effective cap.
				// Example: 3 active with cap 4 is allowed; 4 active is not.
				result = ActiveConnectionsCount < MaximumConnections;
			} else {
				result = false;
			}
			// Busy is set before the parallel work is scheduled, so a second call is refused until
			// ChangeActiveConnections finishes.
			if ((Busy = result)) {
				AsParallel(() => ChangeActiveConnections(true));
			}
			return result;
		}
		/// <summary>
		/// Drops a connection
		/// </summary>
		public bool DropConnection()
		{
			if (this.Busy) {
				return false;
			}
			bool result;
			if (Connections.Count > 0) {
				// A drop is allowed only while more than one connection is active, so at least one
				// stays open.
				result = ActiveConnectionsCount > 1;
			} else {
				result = false;
			}
			if ((Busy = result)) {
				AsParallel(() => ChangeActiveConnections(false));
			}
			return result;
		}
		/// <summary>
		/// Reports total opened connections
		/// </summary>
		private void ReportOpenedConnections()
		{
			// The count is logged only when it differs from the last reported value, which avoids
			// repeating the same message.
			if (LastOpenedConnectionReport != ActiveConnectionsCount) {
				Logger.ReportInfo("ActiveConnectionsReport", ActiveConnectionsCount);
				LastOpenedConnectionReport = ActiveConnectionsCount;
			}
		}
		/// <summary>
		/// Process status changed event
		/// </summary>
		private void OnStatusChanged()
		{
			if (StatusChanged != null) {
				StatusChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Process position changed event
		/// </summary>
		private void OnPositionChanged()
		{
			if (PositionChanged != null) {
				PositionChanged(this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Current position in queue
		/// </summary>
		public int Position { get { return this.Properties.Position; } set { this.Properties.Position = value; } }
		/// <summary>
		/// Gets destination file type
		/// </summary>
		public FileType FileType { get { string fileName = this.Properties.GetFileName(); return string.IsNullOrEmpty(fileName) ? FileType.Misc : FileTypeManager.DetermineFileType(new System.IO.FileInfo(fileName)); } }
		/// <summary>
		/// Virtual file system for operation
		/// </summary>
		public IVirtualFileSystem FileSystem { get; private set; }
	}
}
