/*
 * Claims HTTP and HTTPS addresses for this provider and hands out a new HttpDownloadCreator on
 * each request.
 */
#region using System;

using System;

using DWLManager.DownloadManager.Network.ObjectModel;

#endregion

namespace DWLManager.DownloadManager.Network.Protocols.Http {
    /// <summary>
    /// Defines a default download provider for the HTTP based downloads.
    /// </summary>
    public sealed class HttpDownloadProvider : IDownloadProvider {
        public bool Match(Uri url) {
            // The scheme test ignores case, so "HTTPS" matches; a null address never matches.
            return
                (url != null) &&
                (String.Compare(url.Scheme, "http", true) == 0 ||
                 String.Compare(url.Scheme, "https", true) == 0);
        }
        public IDownloadCreator ObtainCreator() {
            return new HttpDownloadCreator();
        }
    }
}
