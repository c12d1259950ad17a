using System;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    /// <summary>
    /// Base of the adapters for HTTP sites. It hands HTTP requests and responses to the
    /// subclass and keeps track of whether the download was discovered again after a restart.
    /// </summary>
    public abstract class HttpDownloadAdapter : IDownloadAdapter
    {
        private bool analyzed;

        public void Initialize(IDownloadProcess process)
        {
            Process = process;
        }

        public AdapterResult Analyze(IConnectionInformation information, IDownloadResponse response)
        {
            // not http protocol
            if (!(response is HttpDownloadResponse))
                return AdapterResult.Default;

            // The adapter is kept across restarts, so every analysis after the first one is a
            // discovery that follows a restart.
            Discovered = analyzed;
            analyzed = true;

            return InternalAnalyze((HttpHeaders)information, (HttpDownloadResponse)response);
        }

        public AdapterResult Negotiate(IDownloadRequest request)
        {
            // not http protocol
            if (!(request is HttpDownloadRequest))
                return AdapterResult.Default;

            return InternalNegotiate((HttpDownloadRequest)request);
        }

        protected abstract AdapterResult InternalAnalyze(HttpHeaders headers, HttpDownloadResponse response);

        protected abstract AdapterResult InternalNegotiate(HttpDownloadRequest request);

        public virtual bool RequiresRestart
        {
            get { return false; }
        }

        public virtual Uri DiscoveryUrl
        {
            get { return DownloadUrl; }
        }

        public virtual Uri DownloadUrl
        {
            get { return Process.Properties.Url; }
        }

        public abstract string DiscoveryMethod { get; }

        public virtual int? MaximumConnections
        {
            get { return null; }
        }

        protected IDownloadProcess Process { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the current analysis follows an earlier one.
        /// </summary>
        protected bool Discovered { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the download has a user name.
        /// </summary>
        protected bool HasCredentials
        {
            get { return Process.Properties.Credentials != null && !string.IsNullOrEmpty(Process.Properties.Credentials.UserName); }
        }
    }
}
