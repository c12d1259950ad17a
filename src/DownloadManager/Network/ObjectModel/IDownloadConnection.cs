/*
 * Declares the task that downloads one segment: Initialize hands it its Segment, Start takes the
 * server response to read from, and Finished or ErrorOccured reports how it ended.
 */
using System;
using System.Runtime.InteropServices;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// A connection that downloads one segment of a file.
    /// </summary>
    [Guid("5b0e1c8a-3f0d-4c57-9a53-1e8f6d2c7a01")]
    public interface IDownloadConnection : IDownloadTask
    {
        void Initialize(Segment segment);

        void Start(IDownloadResponse response);

        void Stop();

        bool Active { get; }

        bool Complete { get; }

        Segment Segment { get; }

        event EventHandler Finished;

        event EventHandler<ConnectionErrorEventArgs> ErrorOccured;
    }
}
