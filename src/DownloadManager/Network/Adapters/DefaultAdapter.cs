/*
 * Fallback HTTP adapter that carries cookies from one response into later requests. Initialize
 * must run first, since DownloadUrl and DiscoveryMethod read the process's properties. Analyze
 * records each HTTP response's cookie string and asks for a restart when cookies arrived.
 * Negotiate then puts that string in a Cookie header and clears the restart request. Non-HTTP
 * responses and requests get AdapterResult.Default.
 */
using System;
using System.Linq;

using DWLManager.DownloadManager.Network.Protocols.Http;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.Adapters
{
	public sealed class DefaultAdapter : IDownloadAdapter
	{
		/// <summary>
		/// Set when an analyzed response carried at least one cookie, and cleared once a request
		/// has been sent with a stored cookie string.
		/// </summary>
		private bool _requiresRestart;

		public DefaultAdapter()
		{
		}

        public void Initialize(IDownloadProcess process)
        {
            Process = process;
        }

		public AdapterResult Analyze(IConnectionInformation information, IDownloadResponse response)
		{
			// not http protocol
			if (!(response is HttpDownloadResponse))
				return AdapterResult.Default;

			// Only the response type is checked here, so the connection information is taken as
			// HttpHeaders whenever the response is HTTP.
			return InternalAnalyze((HttpHeaders)information, (HttpDownloadResponse)response);
		}

		public AdapterResult Negotiate(IDownloadRequest request)
		{
			// not http protocol
			if (!(request is HttpDownloadRequest))
				return AdapterResult.Default;

			return InternalNegotiate((HttpDownloadRequest)request);
		}

		private AdapterResult InternalAnalyze(HttpHeaders headers, HttpDownloadResponse response)
		{
			HttpCookies cookies = headers.Cookies;
			// A response without cookies keeps the ones an earlier response set, so they are still
			// sent with the download.
			this.CookieString = cookies?.ToString() ?? this.CookieString;
			// A null cookie collection makes the lifted comparison false, so no restart is asked
			// for.
			this._requiresRestart = cookies?.Count > 0;

			return AdapterResult.Default;
		}

		private AdapterResult InternalNegotiate(HttpDownloadRequest request)
		{
			if (!String.IsNullOrEmpty(this.CookieString))
			{
				request.Request.Headers.Add("Cookie", this.CookieString);
                // The cookies are now on the request, so the restart that Analyze asked for is no
                // longer needed.
                this._requiresRestart = false;
			}
			
			return AdapterResult.Default;
		}

		public bool RequiresRestart
		{
			get { return _requiresRestart; }
		}

		public Uri DiscoveryUrl
		{
			get { return this.DownloadUrl; }
		}

		public Uri DownloadUrl
		{
            get { return Process.Properties.Url; }
		}

		public int? MaximumConnections
		{
			// Null means this adapter sets no connection limit of its own.
			get { return null; }
		}

		public string DiscoveryMethod
		{
			get
			{
				// Without an HttpOptions entry, for example a non-HTTP download, the method is empty.
				var options = Process.Properties.ProtocolOptions.FirstOrDefault(o => o is HttpOptions);
				if (options == null)
					return String.Empty;
				return ((HttpOptions)options).SendGet ? "GET" : "HEAD";
			}
		}

		internal string CookieString
		{
			get;
			private set;
		}

        internal IDownloadProcess Process
        {
            get;
            private set;
        }
	}
}
