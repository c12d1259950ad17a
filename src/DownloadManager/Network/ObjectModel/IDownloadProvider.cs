using System;

namespace DWLManager.DownloadManager.Network.ObjectModel
{
    /// <summary>
    /// A download protocol, such as HTTP, as the manifest registers it.
    /// </summary>
    public interface IDownloadProvider
    {
        bool Match(Uri url);

        IDownloadCreator ObtainCreator();
    }
}
