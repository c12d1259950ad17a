using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Net;
using System.Collections.Generic;

using DWLManager.DownloadManager.Network.Protocols.Http;

namespace DWLManager.DownloadManager.Network
{
    /// <summary>
    /// Provides a mechanism for obtaining links from a specified web document.
    /// </summary>
    public sealed class HtmlPageScanner
    {
        /// <summary>
        /// Scans the page for links and returns the collection of resolved links...
        /// discarding any invalid urls...
        /// </summary>
        /// <param name="page">The page the process should scan for urls...</param>
        /// <param name="mask">The mask used by the algorithm to extract valid urls...</param>
        /// <returns>An <see cref="IEnumerable"/> holding url's found on the specified page.</returns>
        public IEnumerable<Uri> Scan(Uri page, String mask)
        {
            // gets the page contents...
            var html = (String)null;

            // request the source of the page...
            try
            {
                // The response is not disposed here; only its stream is closed by the reader.
                var request = WebRequest.Create(page);
                var response = request.GetResponse();

                // load the page contents...
                using(var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    html = reader.ReadToEnd();
            }
            catch(WebException ex)
            {
                // Only WebException is caught. Callers get null, not an empty sequence, and should
                // read Error.
                this.Error = ex.Message;
                return null; 
            }

            // create the url spider...
            var spider = new UrlSpider(new String[0]);
            // The spider is given no extra entries; only the mask filters which URLs it returns.
            spider.Mask = mask;

            // scan for addresses...
            return spider.Parse(page, html);
        }

        /// <summary>
        /// Gets the error produced by the scanner (if any).
        /// </summary>
        public String Error { get; private set; }
    }
}
