using System;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Site-specific handling of a download: where to discover the file, how to ask for it and
    /// where it really is.
    /// </summary>
    public interface IDownloadAdapter
    {
        void Initialize(IDownloadProcess process);

        AdapterResult Analyze(IConnectionInformation information, IDownloadResponse response);

        AdapterResult Negotiate(IDownloadRequest request);

        bool RequiresRestart { get; }

        Uri DiscoveryUrl { get; }

        Uri DownloadUrl { get; }

        string DiscoveryMethod { get; }

        /// <summary>
        /// The most connections the site allows; null for no limit.
        /// </summary>
        int? MaximumConnections { get; }
    }
}
