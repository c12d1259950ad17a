using System.Linq;
using System.Net;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Applies FTP settings from the download's FtpOptions and general options to an
    /// FtpWebRequest wrapped in an FtpDownloadRequest.
    /// </summary>
    public sealed class FtpDownloadConfiguration : DownloadConfiguration
    {
        /// <summary>
        /// The password an anonymous login sends, as servers ask for an e-mail address.
        /// </summary>
        private const string AnonymousPassword = "anonymous@";

        public FtpDownloadConfiguration(IDownloadProcess process)
            : base(process)
        {
        }

        /// <summary>
        /// Sets the request up for downloading the file: a direct connection with the
        /// download's timeouts and FTP options.
        /// </summary>
        public override void Configure(IDownloadRequest request)
        {
            base.Configure(request);
            FtpWebRequest ftpWebRequest = ((FtpDownloadRequest)request).Request;

            // First throws when the protocol options hold no FtpOptions; every download gets one
            // for each protocol in the manifest.
            FtpOptions options = (FtpOptions)Properties.ProtocolOptions.First(o => o is FtpOptions);

            // FtpWebRequest cannot talk to an HTTP proxy, so FTP always connects directly,
            // whatever the download's proxy options say.
            ftpWebRequest.Proxy = null;
            Process.Log.AddEntry(LogEntryType.Information, Startup.Resources.StringTable.GetString("Downloads.ProxyUsedBanner", Startup.Resources.StringTable.GetString("Downloads.ProxyNone")));

            ftpWebRequest.Timeout = (int)Properties.GeneralOptions.Timeout;
            ftpWebRequest.ReadWriteTimeout = (int)Properties.GeneralOptions.Timeout;
            ftpWebRequest.UsePassive = options.UsePassiveMode;
            ftpWebRequest.KeepAlive = options.KeepAlive;
            ftpWebRequest.EnableSsl = options.EnableSsl;
            ftpWebRequest.UseBinary = true;
            ftpWebRequest.Method = WebRequestMethods.Ftp.DownloadFile;
        }

        /// <summary>
        /// Logs in with the download's credentials, or anonymously when it has no user name.
        /// </summary>
        public override void Authorize(IDownloadRequest request)
        {
            FtpWebRequest ftpWebRequest = ((FtpDownloadRequest)request).Request;

            if (Properties.Credentials != null && !string.IsNullOrEmpty(Properties.Credentials.UserName))
            {
                // The full name keeps a "domain\user" login as it was typed, since FTP servers
                // take it as one user name.
                ftpWebRequest.Credentials = new NetworkCredential(Properties.Credentials.FullUserName, Properties.Credentials.Password);
            }
            else
            {
                ftpWebRequest.Credentials = new NetworkCredential("anonymous", AnonymousPassword);
            }
        }

        /// <summary>
        /// Lets every segment of the download have its own control connection to the server.
        /// </summary>
        public override void Negotiate(IDownloadRequest request)
        {
            FtpWebRequest ftpWebRequest = ((FtpDownloadRequest)request).Request;

            // The .NET Framework waits for a free connection of the service point before it
            // sends an FTP request, so the limit is raised as the HTTP protocol does.
            ftpWebRequest.ServicePoint.ConnectionLimit = (int)Properties.GeneralOptions.MaximumDownloadConnections * 100;
        }

        /// <summary>
        /// A segment that does not start at byte zero, or is resumed, asks the server to start
        /// the transfer at its first unread byte (REST). The end of the segment is not sent;
        /// the connection stops reading there.
        /// </summary>
        public override void PrepareForDownload(IDownloadRequest request, Segment segment)
        {
            long offset = segment.Offset + segment.Read;

            if (offset > 0)
            {
                ((FtpDownloadRequest)request).Request.ContentOffset = offset;
                if (segment.Read > 0)
                    Process.Log.AddEntry(
                        LogEntryType.Information,
                        "Downloads.SegmentResumeFrom",
                        segment.Id,
                        offset);
            }
        }
    }
}
