using System;
using System.IO;
using System.Linq;
using System.Net;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.FtpManager;
using DWLManager.Logging;
using DWLManager.Startup.ExceptionHandling;

namespace DWLManager.DownloadManager.Network.Protocols.Ftp
{
    /// <summary>
    /// Logs in to the FTP server before a download, asks it for the size of the file, and
    /// turns the answer into connection information.
    /// </summary>
    public sealed class FtpServerConnection : DownloadTask, IServerConnection
    {
        public FtpServerConnection(IDownloadProcess process)
            : base(process)
        {
        }

        /// <summary>
        /// A refusal of the server is logged as an FTP error and any other failure as it is;
        /// both are reported as null, never thrown, so callers must treat null as a failed
        /// connection.
        /// </summary>
        public IConnectionInformation EstablishConnection()
        {
            try
            {
                return InternalEstablishConnection();
            }
            catch (WebException exception)
            {
                ExceptionManager.Log(exception, Properties.Url);
                Process.Log.AddEntry(LogEntryType.Error, "Downloads.FtpError", exception.Message);
                return null;
            }
            catch (Exception exception)
            {
                ExceptionManager.Log(exception);
                Process.Log.AddEntry(LogEntryType.Error, exception.Message);
                return null;
            }
        }

        private IConnectionInformation InternalEstablishConnection()
        {
            // An HTTP download redirected to FTP is discovered at the address it was sent to.
            Uri url = Properties.RedirectUrl ?? Process.Adapter.DiscoveryUrl;
            FtpOptions options = (FtpOptions)Properties.ProtocolOptions.First(o => o is FtpOptions);

            FtpConnectionInformation information = new FtpConnectionInformation();
            information.FileName = ParseFileName(url);
            information.Method = WebRequestMethods.Ftp.GetFileSize;
            information.NeedRestart = false;

            FtpDownloadProtocol protocol = new FtpDownloadProtocol(Process);
            FtpDownloadRequest request = CreateRequest(protocol, url, WebRequestMethods.Ftp.GetFileSize);

            // Without discovery nothing is sent before the transfer: the size stays unknown and
            // the file is read in one piece to its end. The request is still configured, since
            // that decides whether the download resumes.
            if (options.DiscoveryMethod == FtpDiscovery.None)
            {
                information.Method = WebRequestMethods.Ftp.DownloadFile;
                SetUnknownSize(information);
                return information;
            }

            Process.Log.AddEntry(new LogEntry(LogEntryType.Information, string.Format("FTP SIZE {0}\r\nUser: {1}\r\nHost: {2}\r\n", url.AbsolutePath, ((NetworkCredential)request.Request.Credentials).UserName, url.Host), "Downloads.RequestDetails"));

            long size = -1;
            string answer;
            using (FtpDownloadResponse response = ObtainSize(protocol, request))
            {
                if (response != null)
                {
                    size = response.Response.ContentLength;
                    answer = response.Response.StatusDescription;
                }
                else
                {
                    // FtpWebRequest sends SIZE before any TYPE command, so servers that refuse
                    // SIZE in ASCII mode answer 550, which may as well mean a missing file. The
                    // file's line of a directory listing tells both apart: a missing file fails
                    // the listing.
                    information.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                    answer = ObtainListing(protocol, CreateRequest(protocol, url, WebRequestMethods.Ftp.ListDirectoryDetails));
                    // A line that does not parse, or names a directory, leaves the size unknown.
                    FileNode node = string.IsNullOrEmpty(answer) ? null : new ListingParser(url).Parse(answer);
                    if (node != null && !node.IsDirectory)
                        size = node.Size;
                }
            }

            Process.Log.AddEntry(LogEntryType.Success, "Downloads.ResponseAcquired", url.Host);
            information.SetResponseString(answer);
            if (!string.IsNullOrEmpty(answer))
                Process.Log.AddEntry(new LogEntry(LogEntryType.Information, answer, "Downloads.ResponseHeaders"));

            if (size > 0)
            {
                information.ContentLength = size;
                // FtpWebRequest sends REST for a segment that starts past byte zero; a server
                // that tells the size is taken to answer REST too, unless the download is held
                // to one connection.
                information.SupportRanges = options.ForceConnectionsMode != FtpForceConnectionsMode.SingleConnection;
            }
            else
            {
                // A size that could not be learnt, or an empty file: the file is read in one
                // piece to its end.
                SetUnknownSize(information);
            }

            return information;
        }

        /// <summary>
        /// Makes a discovery request, configured as the download's requests are.
        /// </summary>
        private FtpDownloadRequest CreateRequest(FtpDownloadProtocol protocol, Uri url, string method)
        {
            FtpDownloadConfiguration configuration = new FtpDownloadConfiguration(Process);
            FtpDownloadRequest request = (FtpDownloadRequest)protocol.CreateRequest(url);

            // Configure also decides whether the download resumes, which the file creation that
            // follows relies on.
            configuration.Authorize(request);
            configuration.Configure(request);
            configuration.Negotiate(request);
            Process.Adapter.Negotiate(request);

            request.Request.Method = method;
            // Discovery leaves no connection open behind it.
            request.Request.KeepAlive = false;
            return request;
        }

        private static void SetUnknownSize(FtpConnectionInformation information)
        {
            information.ContentLength = long.MaxValue;
            information.ChunkedMode = true;
            information.SupportRanges = false;
        }

        /// <summary>
        /// Sends SIZE. A refusal of the command gives null; any other failure, such as a failed
        /// login, is thrown.
        /// </summary>
        private static FtpDownloadResponse ObtainSize(FtpDownloadProtocol protocol, FtpDownloadRequest request)
        {
            try
            {
                return (FtpDownloadResponse)protocol.ObtainResponse(request);
            }
            catch (WebException exception)
            {
                FtpWebResponse response = exception.Response as FtpWebResponse;
                if (response != null &&
                    (response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable ||
                     response.StatusCode == FtpStatusCode.CommandSyntaxError ||
                     response.StatusCode == FtpStatusCode.ArgumentSyntaxError ||
                     response.StatusCode == FtpStatusCode.CommandNotImplemented ||
                     response.StatusCode == FtpStatusCode.BadCommandSequence))
                {
                    response.Close();
                    return null;
                }

                throw;
            }
        }

        /// <summary>
        /// Lists the file (LIST) and gives the first line of the listing.
        /// </summary>
        private static string ObtainListing(FtpDownloadProtocol protocol, FtpDownloadRequest request)
        {
            using (FtpDownloadResponse response = (FtpDownloadResponse)protocol.ObtainResponse(request))
            using (StreamReader reader = new StreamReader(response.Response.GetResponseStream()))
            {
                string text = reader.ReadToEnd();
                return text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            }
        }

        /// <summary>
        /// The name is the unescaped last segment of the path, or null for a path that ends
        /// with a slash.
        /// </summary>
        private static string ParseFileName(Uri url)
        {
            string segment = url.Segments.Length > 0 ? url.Segments[url.Segments.Length - 1] : null;
            if (string.IsNullOrEmpty(segment) || segment.EndsWith("/"))
                return null;
            return Uri.UnescapeDataString(segment);
        }
    }
}
