/*
 * Lists one FTP directory through a single shared instance. ListDirectory stores the directory,
 * log and explorer, empties the explorer and hands Process to the inherited AsParallel. Process
 * sends a LIST request, reads the whole reply, passes each line to ListingParser and feeds the
 * resulting nodes to the explorer between StartListing and FinishListing, writing server messages
 * to the log. On failure it shows the error and retries up to the configured count, except after a
 * cancel. ListParentDirectory and Refresh reuse the log and explorer stored by the last
 * ListDirectory call, and Abort cancels the request in flight.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using DWLManager.Configuration;
using DWLManager.FtpManager.Configuration;
using DWLManager.Core;
using DWLManager.Core.Runtime;
using DWLManager.Logging;
using DWLManager.Startup;
using DWLManager.Startup.Resources;
using DWLManager.Startup.ExceptionHandling;

namespace DWLManager.FtpManager {
	/// <summary>
	/// FTPExplorer can query a FTP directory and get a list of all files and folders it contains.
	/// </summary>
	public sealed class FtpExplorer : Parallel{
		
		#region Singleton Implementation
		static FtpExplorer _instance;
		
		private FtpExplorer()
		{
		}
		/// <summary>
		/// Gets a singleton instance of an FtpExplorer.
		/// </summary>
		public static FtpExplorer Instance {
			get {
				// Double-checked locking: the outer test skips the lock once the instance exists,
				// and the inner test stops two threads that both passed the outer test from each
				// creating one.
				if(_instance == null) {
					lock(typeof(FtpExplorer)) {
						if(_instance == null) {
							_instance = new FtpExplorer();
						}
					}
				}
				return _instance;
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Set when Process starts; its outer finally clears it even when the attempt fails.
		/// </summary>
		public bool IsWorking {get; private set;}
		/// <summary>
		/// Counts retries already made for the current listing; ListDirectory resets it and each
		/// failed attempt that is not a cancel raises it.
		/// </summary>
		internal int RetryCount {get; private set;}
		public ILog Log {get; private set;}
		public IExplorer Explorer {get; private set;}
		internal FtpWebRequest Request {get;private set;}
		public DirectoryProperties Properties {get;set;}
		public bool HasParent {
			get {
				if(Properties != null && Properties.Uri != null) {
					// The root path "/" has length 1, so it has no parent; "/pub" has length 4, so
					// it does.
					return Properties.Uri.LocalPath.Length > 1;
				}
				return false;
			}
		}
		#endregion
		#region Public Members
		/// <summary>
		/// Opens the parent directory of the current listed directory.
		/// </summary>
		public Uri ListParentDirectory() {
			if(HasParent) {
				DirectoryProperties parent = new DirectoryProperties();
				parent.Credentials = Properties.Credentials;
				string absolutePath = Properties.Uri.ToString();
				parent.Uri = new Uri(absolutePath.Substring(0, absolutePath.Trim('/').LastIndexOf("/")));
				Properties = parent;
				ListDirectory(Properties, Log, Explorer);
				return Properties.Uri;
			}
			return null;
		}
		/// <summary>
		/// Refreshes the current view. Does nothing if no directory has been opened yet.
		/// </summary>
		public void Refresh() {
			if(Properties != null) {
				ListDirectory(Properties, Log, Explorer);
			}
		}
		/// <summary>
		/// Lists the files and folders in the specified directory.
		/// </summary>
		/// <param name="properties">The properties of the ftp directory to list.</param>
		/// <param name="log">The log to write the entries to.</param>
		/// <param name="explorer">The Explorer to write the FileNodes to.</param>
		public void ListDirectory(DirectoryProperties properties, ILog log, IExplorer explorer) {
			// Resetting first gives every new listing, including a parent or refresh, its full
			// number of retries.
			Reset();
			Log = log;
			Explorer = explorer;
			Properties = properties;
			Explorer.Clear();
			// Everything from the request to the error handling runs inside Process.
			AsParallel(delegate{ Process(); });
		}
		#endregion
		#region Helpers
		void Reset() {
			RetryCount = 0;
		}
		
		void Process() {
			try
			{
				FtpWebResponse response;

				try
				{
					IsWorking = true;
					
					Request = (FtpWebRequest)WebRequest.Create(Properties.Uri);
					Request.UsePassive = Config.Query<FtpManagerOptions>().UsePassive;
					Request.KeepAlive = Config.Query<FtpManagerOptions>().KeepAlive;
					Request.Method = "LIST";
					// The configured options are read again on every attempt, so a retry picks up
					// changed settings; FtpWebRequest.Timeout is in milliseconds.
					Request.Timeout = (int)Config.Query<FtpManagerOptions>().Timeout;
					
					if(Properties.Credentials != null) {
						Request.Credentials = Properties.Credentials;
					}

					Log.AddEntry(LogEntryType.Information, StringTable.GetString("Explorer.Timeout", Request.Timeout));
					Log.AddEntry(LogEntryType.Information, StringTable.GetString("Explorer.Connecting", Properties.Uri));
					Log.AddEntry(LogEntryType.Information, StringTable.GetString("Explorer.Method", Request.Method));

					// Blocks until the server answers or Timeout elapses; failures here and below
					// go to the catch.
					response = (FtpWebResponse)Request.GetResponse();

					try
					{
						Log.AddEntry(LogEntryType.Information, response.BannerMessage);
						Log.AddEntry(LogEntryType.Information, response.WelcomeMessage);
						Log.AddEntry(LogEntryType.Warning, response.StatusDescription);

						ListingParser parser = new ListingParser(Properties.Uri);
						Stream stream = response.GetResponseStream();
						
						using(StreamReader reader = new StreamReader(stream, Encoding.GetEncoding(Config.Query<FtpManagerOptions>().Encoding))) {
							string listing = reader.ReadToEnd();
							Log.AddEntry(LogEntryType.Verbose, listing);
							// Splitting on both CR and LF with RemoveEmptyEntries drops the empty
							// piece between each CR LF pair, so "a\r\nb" gives two lines.
							string[] lines = listing.Split(new char[] {'\r','\n'}, StringSplitOptions.RemoveEmptyEntries);
							Explorer.StartListing(lines.Length);
							foreach(string line in lines) {
								// Parse returns null for short lines, "." and "..", and lines it
								// cannot read, and that null is still passed to ListNode.
								Explorer.ListNode(parser.Parse(line));
								if(parser.LastError != null) {
									Log.AddEntry(LogEntryType.Error, parser.LastError.ToString());
								}
							}
						}
						Explorer.FinishListing();

						Log.AddEntry(LogEntryType.Important, response.StatusDescription);
						if(!string.IsNullOrEmpty(response.ExitMessage)) {
							Log.AddEntry(LogEntryType.Important, response.ExitMessage);
						}
					}
					finally
					{
						// To avoid resource leaks :)
						if(response != null)  response.Close();
					}

				}
				catch(Exception ex)
				{
					// Any failure empties the explorer, so no partial listing stays on screen
					// beside the error.
					Log.AddEntry(LogEntryType.Error, ex.Message);
					Explorer.Clear();
					Explorer.ListError(ex.Message);
					// A cancelled request, as caused by Abort, is neither reported to
					// ExceptionManager nor retried.
					if(!(ex is WebException) || (
						(ex as WebException).Status != WebExceptionStatus.RequestCanceled
					))
					{
						ExceptionManager.Log(ex);

						int maxRetries = (int)Config.Query<FtpManagerOptions>().RetryMode;
						// With a maximum of 2, failures at counts 0 and 1 retry, and the failure
						// at count 2 stops, giving three attempts; the log shows the count after
						// the increment, as "1" of "2".
						if(RetryCount++ < maxRetries)
						{
							Log.AddEntry(
								LogEntryType.Warning,
								StringTable.GetString("Explorer.Retry", RetryCount, maxRetries)
							);
							// The retry is a nested call on the same thread, so the inner call's
							// finally clears IsWorking before the outer one does.
							Process();
						}
					}
				}
			}
			finally
			{
				IsWorking = false;
			}
		}
		
		/// <summary>
		/// Synchronized locks the instance, so concurrent Abort calls run one at a time.
		/// </summary>
		[MethodImpl( MethodImplOptions.Synchronized )]
		public void Abort() {
			try	{
				// Aborting makes a pending GetResponse throw a WebException with status
				// RequestCanceled, which Process does not retry.
				if(Request != null) Request.Abort();
			}	catch(System.Net.WebException ex) {
				// Errors from a request that is already cancelled are ignored; any other status is
				// thrown again.
				if(ex.Status != WebExceptionStatus.RequestCanceled) throw ex;
			}
		}
		#endregion
	}
}
