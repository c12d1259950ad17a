using System.Runtime.InteropServices;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// Sets up a request from the download's options.
    /// </summary>
    [Guid("5b0e1c8a-3f0d-4c57-9a53-1e8f6d2c7a03")]
    public interface IDownloadConfiguration : IDownloadTask
    {
        void Authorize(IDownloadRequest request);

        void Configure(IDownloadRequest request);

        void Negotiate(IDownloadRequest request);

        void PrepareForDownload(IDownloadRequest request, Segment segment);
    }
}
