/*
 * Turns a response's header collection into an HttpHeaders record. Each header name is compared
 * case-insensitively and sets range support, chunked mode, cookies, length, type, location, date
 * or file name, while every header is also copied as "name: value" lines into ResponseString.
 * After the loop a missing or unusable length becomes long.MaxValue in chunked mode, and
 * ParseFileName pulls the name out of Content-Disposition.
 */
using System;
using System.Net;
using System.Text;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network.Protocols.Http
{
    public sealed class HttpHeaders : ConnectionInformation
    {
        internal HttpHeaders()
        {
        }

        public static HttpHeaders Read(WebHeaderCollection headers)
        {
            StringBuilder builder = new StringBuilder();

            HttpHeaders result = new HttpHeaders();
            // SupportRanges stays false unless an Accept-Ranges header is present with a value
            // other than "none".
            foreach (string key in headers.Keys)
            {
                // "Accept-Ranges: none" says the server refuses ranges.
                if (string.Compare(key, "Accept-Ranges", true) == 0)
                    result.SupportRanges = string.Compare(headers[key], "none", true) != 0;

                if (string.Compare(key, "Transfer-Encoding", true) == 0)
                {
                    if (string.Compare(headers[key], "chunked", true) == 0)
                    {
                        result.ChunkedMode = true;
                    }
                }

                if (string.Compare(key, "Set-Cookie", true) == 0)
                {
                    result.Cookies = HttpCookies.Parse(headers[key]);
                }

                // long.Parse throws FormatException on a non-numeric value, which ends the whole
                // read.
                if (string.Compare(key, "Content-Length", true) == 0)
                    result.ContentLength = long.Parse(headers[key]);

                if (string.Compare(key, "Content-Type", true) == 0)
                    result.ContentType = headers[key];

                if (string.Compare(key, "Location", true) == 0)
                {
                    result.Location = headers[key];
                    // Any Location header marks the connection as needing a restart.
                    result.NeedRestart = true;
                }

                if (string.Compare(key, "Date", true) == 0)
                {
                    DateTime date;

                    // An unparsable Date header falls back to the local current time.
                    if (!DateTime.TryParse(headers[key], out date))
                        result.FileDate = DateTime.Now;
                    else
                        result.FileDate = date;
                }

                if (string.Compare(key, "Content-Disposition", true) == 0)
                    result.FileName = ParseFileName(headers[key]);

                builder.AppendLine(string.Format("{0}: {1}", key, headers[key]));
            }

            if (result.ChunkedMode)
            {
                result.ContentLength = long.MaxValue;
            }
            else
            {
                // With no Content-Length, or one of 0, the length is unknown: it becomes
                // long.MaxValue and the body is read in chunked mode.
                if (result.ContentLength <= 0)
                {
                    result.ContentLength = long.MaxValue;
                    result.ChunkedMode = true;
                }
            }

            result.ResponseString = builder.ToString();

            return result;
        }

        private static string ParseFileName(string value)
        {
            if (value != null)
            {
                try
                {
                    // The search for "filename=" is case-sensitive and skips the 9 characters of
                    // that text.
                    int filenameIndex = value.IndexOf("filename=");
                    if (filenameIndex != -1)
                    {
                        // For 'attachment; filename="a b.zip"; size=3' the text after the marker
                        // trims its leading quote to 'a b.zip"; size=3', and the cut at the next
                        // quote leaves 'a b.zip'; an unquoted 'filename=a.zip' gives 'a.zip'.
                        value = value.Substring(filenameIndex + 9).Trim(' ', '"');
                        if ((filenameIndex = value.IndexOf("\"")) != -1)
                            value = value.Substring(0, filenameIndex);

                        return value;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    return null;
                }
            }

            return null;
        }

        public HttpCookies Cookies { get; private set; }
    }
}
