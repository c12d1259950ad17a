/*
 * Turns a URL into a request, then a request into a response, which the caller must dispose, since
 * IDownloadResponse is IDisposable.
 */
using System;
using System.Runtime.InteropServices;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Makes requests and obtains responses.
    /// </summary>
    [Guid("5b0e1c8a-3f0d-4c57-9a53-1e8f6d2c7a02")]
    public interface IDownloadProtocol : IDownloadTask
    {
        IDownloadRequest CreateRequest(Uri url);

        IDownloadResponse ObtainResponse(IDownloadRequest request);
    }
}
