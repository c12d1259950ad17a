/*
 * Builds the HTTP implementation of a download task by matching the GUID of the requested
 * interface type T against the four known task interfaces.
 */
using System;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    public sealed class HttpDownloadCreator : IDownloadCreator
    {
        public T Create<T>(IDownloadProcess process) where T : class, IDownloadTask
        {
            Guid guid = typeof (T).GUID;

            if (typeof (IDownloadConfiguration).GUID == guid)
                return new HttpDownloadConfiguration(process) as T;
            if (typeof (IServerConnection).GUID == guid)
                return new HttpServerConnection(process) as T;
            if (typeof (IDownloadConnection).GUID == guid)
                return new HttpDownloadConnection(process) as T;
            if (typeof (IDownloadProtocol).GUID == guid)
                return new HttpDownloadProtocol(process) as T;

            // Unknown interface types get null, as does a match whose class is not a T, since "as"
            // yields null then.
            return null;
        }
    }
}
