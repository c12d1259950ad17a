using System;
using System.Collections.Generic;
using System.Web;

using DWLManager.DownloadManager.Network.Protocols.Http;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Adapters
{
    /// <summary>
    /// Implements support for obtaining flash videos from Metacafe.
    /// </summary>
    public sealed class MetacafeAdapter : HttpDownloadAdapter
    {
        #region Private Members...

        /// <summary>
        /// Specifies the media's video url.
        /// </summary>
        private const String VAR_URL = "mediaURL";

        /// <summary>
        /// Specifies the session id.
        /// </summary>
        private const String VAR_SESSID = "sessionID";

        /// <summary>
        /// Specifies an authorization key.
        /// </summary>
        private const String VAR_GDA = "gdaKey";

        /// <summary>
        /// Specifies the query format.
        /// </summary>
        private const String QRY_FORMAT = "{0}?__gda__={1}&aksessionid={2}";

        /// <summary>
        /// Specifies the video uri.
        /// </summary>
        private Uri _videoUrl;

        /// <summary>
        /// Specifies the video name.
        /// </summary>
        private String _videoName;
        #endregion

        /// <summary>
        /// Creates an instance of the <see cref="MetacafeAdapter"/> class.
        /// </summary>
        public MetacafeAdapter()
        {
            // Properties must exist before ParseProperties and VideoUrl run, since both use it
            // without a null check.
            this.Properties = new Dictionary<String, String>();
        }

        /// <summary>
        /// Analyzes the response..
        /// </summary>
        /// <param name="headers">The http headers.</param>
        /// <param name="response">The response.</param>
        protected override AdapterResult InternalAnalyze(HttpHeaders headers, HttpDownloadResponse response)
        {
            // analyze the result only if we do not have the video uri...
            if (VideoUrl == null)
                using (var reader = new System.IO.StreamReader(response.Response.GetResponseStream()))
                    this.ParseProperties(reader.ReadToEnd());

            // if the user did not provide an explicit name for the url,
            // we'll use the generated video url...
            if (String.IsNullOrEmpty(Process.Properties.NewName))
                Process.Properties.NewName = this.VideoName;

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
        /// Parses the show properties...
        /// </summary>
        /// <param name="source">The source of the page...</param>
        private void ParseProperties(String source)
        {
            // The page is expected to contain this marker followed by a '>' before the end of the
            // tag; the text between them holds the player variables.
            const String KEY_START = "flashvars";

            // pickup the VAR_DATA key...
            var prop = source.Substring(source.IndexOf(KEY_START) + KEY_START.Length);

            // pickup the var_input token and discard the rest...
            var flashVars = prop.Substring(0, prop.IndexOf(">"));

            // discard = and & characters; each value is decoded after the split...
            var values = flashVars.Trim('=', '&', '"').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries);

            // load each variable...
            foreach (var value in values)
            {
                // Only the first two parts are used, so "a=b=c" yields name "a" with value "b".
                var item = value.Split('=');
                // The name is assigned inside the ContainsKey test below so it can be reused by
                // Add.
                var name = (String)null;

                // ensure we have the required length in our string array...
                if (item.Length > 1)
                {
                    // add parameter to the collection if it does not exists...
                    if (!this.Properties.ContainsKey(name = item[0].Trim(' ')))
                        this.Properties.Add(name, HttpUtility.UrlDecode(item[1].Trim(' ')));
                }
            }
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
                // with the resolved video URL.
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
                // Until a video URL is parsed, downloads go to the page URL itself.
                return this.VideoUrl ?? Process.Properties.Url;
            }
        }

        /// <summary>
        /// Gets the real video's url...
        /// </summary>
        internal Uri VideoUrl
        {
            get
            {
                // return any value used in previous calls...
                if (_videoUrl != null)
                    return _videoUrl;

                // Without a mediaURL entry the result stays null, and DownloadUrl falls back to
                // the original page URL.
                if (_videoUrl == null && this.Properties.Count > 0)
                    // check if we have the media URL...
                    if (this.Properties.ContainsKey(MetacafeAdapter.VAR_URL))
                    {
                        // build the url from the elements...
                        var url = this.Properties[MetacafeAdapter.VAR_URL];
                        
                        // these values are not required for the download to work...
                        String gda;
                        String sessionid;
                        // A missing key leaves the string null, and String.Format writes null as
                        // empty text, giving for example "{url}?__gda__=&aksessionid=".
                        this.Properties.TryGetValue(MetacafeAdapter.VAR_GDA, out gda);
                        this.Properties.TryGetValue(MetacafeAdapter.VAR_SESSID, out sessionid);
                        
                        // build the query...
                        _videoUrl = new Uri(String.Format(QRY_FORMAT, new String[] { url, gda, sessionid }));
                    }

                // The built URI is cached, so later changes to Properties do not alter it.
                return _videoUrl;
            }
        }

        /// <summary>
        /// Gets the name of the video.
        /// </summary>
        internal String VideoName
        {
            get
            {
                // only attempt to compute the video name if required...
                if (_videoName == null)
                {
                    // generate the video name based on the download url...
                    var path = Process.Properties.Url.LocalPath.Trim('/');
                    // The last path segment becomes the name, e.g. "/watch/123/my-video/" trims to
                    // "watch/123/my-video" and gives "my-video.flv".
                    var index = path.LastIndexOf('/');

                    // A path with no inner slash (index 0 or -1) leaves the name null, and NewName
                    // is then set to null in InternalAnalyze.
                    if (index > 0)
                    {
                        var name = path.Substring(index + 1);

                        if (name.Length > 0)
                            _videoName = String.Concat(name, ".flv");
                    }
                }

                return _videoName;
            }
        }
        
        /// <summary>
        /// Gets a ovariable collection of name-value pairs holding information used
        /// for building the adaptation's download url.
        /// </summary>
        internal Dictionary<String, String> Properties { get; private set; }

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
                // HEAD is enough once the video URL is known; GET is needed to read the page the
                // URL is parsed from.
                return VideoUrl != null ? "HEAD" : "GET";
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
