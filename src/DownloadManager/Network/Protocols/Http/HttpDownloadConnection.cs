/*
 * Gives the base connection its data source for HTTP: the body stream of the wrapped HTTP
 * response.
 */
#region Using Directives

using System.IO;
using DWLManager.DownloadManager.Network.ObjectModel;

#endregion

namespace DWLManager.DownloadManager.Network.Protocols.Http {
    public sealed class HttpDownloadConnection : DownloadConnection {
        public HttpDownloadConnection(IDownloadProcess process)
            : base(process) {
        }

        protected override Stream ObtainResponseStream(IDownloadResponse response) {
            // The cast throws if the response is not an HttpDownloadResponse.
            return ((HttpDownloadResponse)response).Response.GetResponseStream();
        }
    }
}
