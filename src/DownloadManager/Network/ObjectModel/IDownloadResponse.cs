using System;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// The answer of a server to a request.
    /// </summary>
    public interface IDownloadResponse : IDisposable
    {
        Uri ResponseUrl { get; }
    }
}
