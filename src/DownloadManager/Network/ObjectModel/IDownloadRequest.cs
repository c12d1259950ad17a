using System;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// A request to a server, made by a protocol.
    /// </summary>
    public interface IDownloadRequest
    {
        Uri RequestUrl { get; }
    }
}
