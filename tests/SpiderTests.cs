/*
 * Checks that the page scanner fetches an HTML page from a local test server and returns the URLs
 * of its links and image sources. The URLs are resolved against the page's address, come in page
 * order with a repeated link listed once, and a wildcard mask keeps only the matching ones.
 */
using System.Linq;
using DWLManager.DownloadManager.Network;
using Xunit;

namespace DWLManager.Tests
{
    [Collection("Engine")]
    public sealed class SpiderTests
    {
        [Fact]
        public void ScannerListsTheLinksOfAPageThatMatchTheMask()
        {
            using (var server = new TestServer(c => TestServer.SendText(c,
                "<a href=\"files/a.zip\">a</a> <a href='http://other.host/b.zip'>b</a> <img src=\"/img/c.png\"> <a href=\"files/a.zip\">again</a>")))
            {
                var scanner = new HtmlPageScanner();

                var all = scanner.Scan(server.Url("/dir/page.html"), null).Select(u => u.ToString()).ToArray();
                var zips = scanner.Scan(server.Url("/dir/page.html"), "*.zip").Select(u => u.ToString()).ToArray();

                // "files/a.zip" resolves under "/dir/", while "/img/c.png" resolves from the
                // server root; the second a.zip link adds nothing.
                Assert.Equal(new[] { server.Url("/dir/files/a.zip").ToString(), "http://other.host/b.zip", server.Url("/img/c.png").ToString() }, all);
                Assert.Equal(new[] { server.Url("/dir/files/a.zip").ToString(), "http://other.host/b.zip" }, zips);
            }
        }
    }
}
