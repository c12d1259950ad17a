using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DWLManager.Core.Runtime;

namespace DWLManager.DownloadManager.Network.Protocols.Http {
    /// <summary>
    /// Extracts the links (href and src attributes) of an HTML page.
    /// </summary>
    public sealed class UrlSpider {
        /// <summary>
        /// Matches href= and src= with a value quoted by " or ', or unquoted.
        /// </summary>
        private static readonly Regex linkExpression = new Regex(
            @"\b(?:href|src)\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private readonly string[] schemes;

        /// <summary>
        /// Creates a spider that keeps only links whose scheme starts with one of the given
        /// strings ("http" keeps http and https). With none given, every http, https and ftp link
        /// is kept.
        /// </summary>
        public UrlSpider(params string[] schemes) {
            this.schemes = schemes;
        }

        /// <summary>
        /// Gets or sets the wildcard mask (* and ?, ignoring case) the absolute URL of a link must
        /// match. Null or empty keeps every link.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Returns the links of the page, resolved against <paramref name="baseUrl"/>, without
        /// duplicates and in document order.
        /// </summary>
        public IEnumerable<Uri> Parse(Uri baseUrl, string html) {
            List<Uri> result = new List<Uri>();
            HashSet<string> found = new HashSet<string>();

            foreach (Match match in linkExpression.Matches(html)) {
                string value = match.Groups[1].Success ? match.Groups[1].Value
                    : match.Groups[2].Success ? match.Groups[2].Value
                    : match.Groups[3].Value;
                value = value.Replace("&amp;", "&").Trim();

                Uri url;
                if (!Uri.TryCreate(baseUrl, value, out url))
                    continue;
                if (url.Scheme != Uri.UriSchemeHttp && url.Scheme != Uri.UriSchemeHttps && url.Scheme != Uri.UriSchemeFtp)
                    continue;
                if (schemes.Length > 0 && !schemes.Any(s => url.Scheme.StartsWith(s, StringComparison.OrdinalIgnoreCase)))
                    continue;
                if (!string.IsNullOrEmpty(Mask) && !url.AbsoluteUri.Like(Mask))
                    continue;

                if (found.Add(url.AbsoluteUri))
                    result.Add(url);
            }

            return result;
        }
    }
}
