using System;
using System.IO;
using System.Web;

using DWLManager.DownloadManager.Network.Protocols.Http;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Adapters
{
    /// <summary>
    /// Implements support for obtaining videos from google video.
    /// </summary>
    public sealed class GoogleVideoAdapter : HttpDownloadAdapter
    {
        /// <summary>
        /// Specifies the default file name...
        /// </summary>
        private const String FILE_NAME = "gvideo{0}.flv";

        /// <summary>
        /// Creates an instance of the <see cref="GoogleVideoAdapter"/> class.
        /// </summary>
        public GoogleVideoAdapter()
        {
        }

        /// <summary>
        /// Analyzes the response..
        /// </summary>
        /// <param name="headers">The http headers.</param>
        /// <param name="response">The response.</param>
        protected override AdapterResult InternalAnalyze(HttpHeaders headers, HttpDownloadResponse response)
        {
            // analyze the page only if we don't have the video uri...
            if (VideoUrl == null)
            {
                // analyze the result...
                using (var reader = new StreamReader(response.Response.GetResponseStream()))
                    this.ParseProperties(reader.ReadToEnd());
                
                // update the process properties with a. new url and b. a 
                // new name where the name provided by the user will prevail
                var url = new UriBuilder(Process.Properties.Url);
                // UriBuilder.Query keeps the leading '?', so "?docid=123" gives index 6 and the
                // name "gvideo123.flv". Everything after the first '=' is used, including any
                // later parameters.
                var index = url.Query.IndexOf('=');
                
                // got the index use it...
                if (index != -1 && String.IsNullOrEmpty(Process.Properties.NewName))
                    Process.Properties.NewName = String.Format(FILE_NAME, url.Query.Substring(index + 1));
            }

            // the adapter should always discover the url...
            return AdapterResult.Default;
        }

        /// <summary>
        /// Analyzes the request before it is sent to the server.
        /// </summary>
        /// <param name="request">The http request.</param>
        /// <returns>A value indicating the result of the analysis.</returns>
        protected override AdapterResult InternalNegotiate(HttpDownloadRequest request)
        {
            // negotiations do not require any analysis related to this adapter 
            // since all required information is provided via the discovery method...
            return AdapterResult.Default;
        }

        /// <summary>
        /// Gets the url of the video...
        /// </summary>
        /// <param name="source">The source.</param>
        private void ParseProperties(String source)
        {
            // The video URL is taken as the text between "videoUrl\x3d" and "\x26thumbnailUrl"
            // in the page, so the escaped '=' and '&' around it are left out.
            const String KEY_START = "videoUrl\\x3d";

            // pickup the VAR_DATA key...
            var prop = source.Substring(source.IndexOf(KEY_START) + KEY_START.Length);

            // pickup the var_input token and discard the rest...
            var url = prop.Substring(0, prop.IndexOf("\\x26thumbnailUrl"));

            this.VideoUrl = new Uri(HttpUtility.UrlDecode(url));
        }

        /// <summary>
        /// Gets a value indicating if the adapter requires the process to 
        /// be restarted.
        /// </summary>
        public override Boolean RequiresRestart
        {
            get
            {
                // A restart is requested until discovery has completed, so the download runs again
                // with the parsed video URL.
                return !this.Discovered;
            }
        }

        /// <summary>
        /// Gets the url to be used for downloading operations.
        /// </summary>
        /// <remarks>
        /// The adapter may choose to provide a custom url to be used for downloads,
        /// in this cases the adapter will be able to override the url used inside
        /// the downloads...
        /// </remarks>
        public override Uri DownloadUrl
        {
            get
            {
                // The page URL is used until the video URL has been parsed.
                return this.VideoUrl ?? Process.Properties.Url;
            }
        }

        /// <summary>
        /// Gets or sets the real video's url...
        /// </summary>
        internal Uri VideoUrl { get; private set; }

        /// <summary>
        /// Gets the adapter's perfered discovery method...
        /// </summary>
        public override String DiscoveryMethod
        {
            /* 
             * If we have a valid VideoUrl there is no 
             * reason to perform extended discoveries...
             */
            get
            {
                // GET is used until the video URL is known, because the page body is needed for
                // parsing.
                return this.VideoUrl != null ? "HEAD" : "GET";
            }
        }

        /// <summary>
        /// Gets the maximum connections allowed by the adapter...
        /// </summary>
        /// <remarks>
        /// If this property returns null there is no limit on the maximum number of allowed connections.
        /// </remarks>
        public override Int32? MaximumConnections
        {
            get
            {
                // Only one connection is ever used for these videos.
                return new Int32?(1);
            }
        }
    }
}
