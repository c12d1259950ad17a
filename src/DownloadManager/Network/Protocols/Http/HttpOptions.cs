using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    /// <summary>
    /// Settings of HTTP downloads. Every download carries a copy among its protocol options.
    /// </summary>
    [Options(Category = "HttpOptions.Category", LongName = "HttpOptions.LongName", ShortName = "HttpOptions.ShortName")]
    public sealed class HttpOptions : Options
    {
        public HttpOptions()
        {
            AllowAutoRedirect = KeepAlive = SendGet = true;
            MaximumRedirections = 50;
            ProtocolVersion = HttpProtocolVersion.Http11;
        }

        [Editor("HttpOptions.AllowAutoRedirect")]
        public bool AllowAutoRedirect { get; set; }

        /// <summary>
        /// Zero or less keeps the framework's limit.
        /// </summary>
        [Editor("HttpOptions.MaximumRedirections")]
        public int MaximumRedirections { get; set; }

        [Editor("HttpOptions.ProtocolVersion")]
        public HttpProtocolVersion ProtocolVersion { get; set; }

        [Editor("HttpOptions.KeepAlive")]
        public bool KeepAlive { get; set; }

        /// <summary>
        /// Whether the first request of a download is a GET rather than a HEAD.
        /// </summary>
        [Editor("HttpOptions.SendGet")]
        public bool SendGet { get; set; }
    }

    /// <summary>
    /// The HTTP version requests are sent with.
    /// </summary>
    public enum HttpProtocolVersion
    {
        /// <summary>
        /// Indicates the value is 'Http10'.
        /// </summary>
        [EnumName("HttpProtocolVersion.Http10")]
        Http10 = 0,

        /// <summary>
        /// Indicates the value is 'Http11'.
        /// </summary>
        [EnumName("HttpProtocolVersion.Http11")]
        Http11 = 1
    }
}
