/*
 * Adapter for a host that hands out the file only to the session that opened its download page.
 * The first discovery GETs the page URL. Analyze waits for a response carrying both the PHPSESSID
 * and ctoken cookies, stores them once, and scans that page's HTML for the first link whose host
 * matches HOST. A found link becomes DownloadUrl and DiscoveryUrl and sets RequiresRestart, so the
 * download restarts against it. Negotiate sends the two stored cookies on every request, and only
 * one connection is allowed.
 */
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Network.Protocols.Http;
using System;

namespace DWLManager.DownloadManager.Network.Adapters
{
    public sealed class DoujinstyleAdapter : IDownloadAdapter
    {
        private const string HOST = "*doujinstyle.com";
        private const string SESSID = "PHPSESSID";
        private const string CTOKEN = "ctoken";

        public DoujinstyleAdapter()
        {
        }

        public void Initialize(IDownloadProcess process)
        {
            Process = process;
        }

        public AdapterResult Analyze(IConnectionInformation information, IDownloadResponse response)
        {
            HttpCookies cookies = ((HttpHeaders)information).Cookies;
            // The discovery that follows a restart needs no further one.
            this.RequiresRestart = false;

            if (cookies != null)
            {
                string sessionId = cookies.GetCookie(DoujinstyleAdapter.SESSID);
                string ctoken = cookies.GetCookie(DoujinstyleAdapter.CTOKEN);

                if (!string.IsNullOrEmpty(sessionId) && !string.IsNullOrEmpty(ctoken))
                {
                    // Only the first pair seen is kept; later responses, including the one after
                    // the restart, leave the stored session untouched.
                    if (this.SessionId == null && this.Ctoken == null)
                    {
                        this.SessionId = sessionId;
                        this.Ctoken = ctoken;

                        // Once a link has been found it is never replaced.
                        if (this.DownloadUrl == null)
                        {
                            Uri url = AnalyzeResponse(response);

                            this.DownloadUrl = url;
                            // If no link matches, DownloadUrl stays null and no restart is asked
                            // for, so discovery stays on the process URL.
                            this.RequiresRestart = url != null;
                        }
                    }
                }
            }

            return AdapterResult.Default;
        }

        /// <summary>
        /// Reads the whole response body as text and returns the first parsed link on a matching
        /// host, or null when none matches.
        /// </summary>
        private Uri AnalyzeResponse(IDownloadResponse response)
        {
            HttpDownloadResponse httpResponse = (HttpDownloadResponse)response;

            using (var stream = httpResponse.Response.GetResponseStream())
            {
                using (var reader = new System.IO.StreamReader(stream))
                {
                    string body = reader.ReadToEnd();
                    UrlSpider spider = new UrlSpider("http");

                    // Links are resolved against the response URL, and the loop returns on the
                    // first match, so the order of links in the page decides which one is used.
                    foreach (Uri uri in spider.Parse(response.ResponseUrl, body))
                    {
                        if (uri.Host.Like(DoujinstyleAdapter.HOST))
                        {
                            // Links scraped from HTML keep entity-encoded ampersands, for example
                            // "a=1&amp;b=2" becomes "a=1&b=2".
                            return new Uri(uri.ToString().Replace("&amp;", "&"));
                        }
                    }
                }
            }

            return null;
        }

        public AdapterResult Negotiate(IDownloadRequest request)
        {
            if (!string.IsNullOrEmpty(DoujinstyleAdapter.SESSID) && !string.IsNullOrEmpty(DoujinstyleAdapter.CTOKEN))
            {
                HttpDownloadRequest httpRequest = (HttpDownloadRequest)request;
                // A fresh collection holds only the two session cookies; no other cookie from the
                // responses is sent.
                HttpCookies cookies = HttpCookies.CreateEmpty();

                // We pass the same cookie contents as the browser currently does, because apparently
                // doujinstyle will refuse to send the real file even with the right cookie values
                // if the session id does not correspond to the one that was actually used to get
                // a pre-download session.
                cookies.SetCookie(DoujinstyleAdapter.CTOKEN, this.Ctoken);
                cookies.SetCookie(DoujinstyleAdapter.SESSID, this.SessionId);
                httpRequest.Request.Headers.Add("Cookie", cookies.ToString());
            }

            return AdapterResult.Default;
        }

        public Uri DiscoveryUrl
        {
            get
            {
                // Before a link is scraped this is the process URL, and afterwards it is the
                // scraped link.
                return this.DownloadUrl ?? this.Process.Properties.Url;
            }
        }

        public string DiscoveryMethod
        {
            get { return "GET"; } // do not send head, let server set up cookies
        }

        public int? MaximumConnections
        {
            get { return 1; }
        }

        public Uri DownloadUrl
        {
            get;
            private set;
        }

        public bool RequiresRestart
        {
            get;
            private set;
        }

        public IDownloadProcess Process
        {
            get;
            private set;
        }

        internal string SessionId
        {
            get;
            private set;
        }

        internal string Ctoken
        {
            get;
            private set;
        }
    }
}
