/*
 * Runs each site adapter end to end against a local test server that plays the part of the site.
 * Each server handler checks the path, query, form or cookie that a request must carry, and only
 * then serves the fixed Video bytes. A finished download whose file equals Video therefore shows
 * that the adapter built the right requests. Each test first asserts which adapter the URL
 * selects, then runs the engine and compares the saved file. The HTTPS login test changes shared
 * certificate options and restores them afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using DWLManager.Core.Network;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.Adapters;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Network.Protocols.Http;
using Xunit;

namespace DWLManager.Tests
{
    /// <summary>
    /// Each site adapter against a page made for its markup. Sites whose host the code names are
    /// reached through the download's proxy, set to the test server.
    /// </summary>
    [Collection("Engine")]
    public sealed class AdapterTests
    {
        /// <summary>
        /// Fifty thousand bytes where byte i is i*3 cut to a byte, for example i = 86 gives 258,
        /// stored as 2; the varying pattern makes most missing or shifted data change the compared
        /// bytes.
        /// </summary>
        private static readonly byte[] Video = Enumerable.Range(0, 50000).Select(i => (byte)(i * 3)).ToArray();

        /// <summary>
        /// Points the download's custom proxy at the test server, so requests for the site host in
        /// the URL arrive there with the site's path and query intact.
        /// </summary>
        private static DownloadProperties ThroughProxy(TestServer server, string url, string folder)
        {
            var download = EngineTests.NewDownload(new Uri(url), folder);
            download.Proxy.Type = ProxyType.Custom;
            download.Proxy.ProxyAddress = "127.0.0.1";
            download.Proxy.ProxyPort = server.Port;
            return download;
        }

        private static string PathAndQuery(HttpListenerContext c)
        {
            return c.Request.Url.PathAndQuery;
        }

        [Fact]
        public void GoogleVideoDownloadsTheVideoOfThePage()
        {
            // Declared before the using so the handler lambda can read server.Port; the variable
            // is assigned before the download sends any request.
            TestServer server = null;
            // The page carries the media URL in escaped form, pointing back at the test server;
            // only the plain request /media/v.flv?id=32 is served, so the adapter must unescape
            // it.
            using (server = new TestServer(c =>
                PathAndQuery(c) == "/videoplay?docid=123"
                    ? TestServer.SendText(c, "var a = {videoUrl\\x3dhttp%3A%2F%2F127.0.0.1%3A" + server.Port + "%2Fmedia%2Fv.flv%3Fid%3D32\\x26thumbnailUrl\\x3dx};")
                    : PathAndQuery(c) == "/media/v.flv?id=32" && TestServer.SendFile(c, Video, true)))
            {
                string folder = EngineTests.NewFolder();
                var download = ThroughProxy(server, "http://video.google.com/videoplay?docid=123", folder);

                Assert.Equal("googlevideo", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                // The saved name comes from the docid of the page URL, not from the media file
                // name.
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "gvideo123.flv")));
            }
        }

        [Fact]
        public void MetacafeDownloadsTheVideoOfThePage()
        {
            TestServer server = null;
            // The media URL sits in the flashvars of the embed tag, and gdaKey and sessionID must
            // come back as __gda__ and aksessionid in the media query, the only request that gets
            // the file.
            using (server = new TestServer(c =>
                PathAndQuery(c) == "/watch/123/my-video/"
                    ? TestServer.SendText(c, "<embed src=\"p.swf\" flashvars=\"mediaURL=http%3A%2F%2F127.0.0.1%3A" + server.Port + "%2Fmedia%2Fv.flv&gdaKey=G&sessionID=S\">")
                    : PathAndQuery(c) == "/media/v.flv?__gda__=G&aksessionid=S" && TestServer.SendFile(c, Video, true)))
            {
                string folder = EngineTests.NewFolder();
                var download = ThroughProxy(server, "http://www.metacafe.com/watch/123/my-video/", folder);

                Assert.Equal("metacafe", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                // The file is named from the slug of the watch URL with an .flv extension.
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "my-video.flv")));
            }
        }

        [Fact]
        public void MegauploadDownloadsOverOneConnection()
        {
            // Any request gets the file, so this checks adapter selection and a complete download.
            using (var server = new TestServer(c => TestServer.SendFile(c, Video, true)))
            {
                string folder = EngineTests.NewFolder();
                var download = ThroughProxy(server, "http://www.megaupload.com/files/v.flv", folder);

                Assert.Equal("megaupload", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "v.flv")));
            }
        }

        [Fact]
        public void DoujinstyleKeepsTheSessionOfThePage()
        {
            using (var server = new TestServer(c =>
            {
                if (PathAndQuery(c) == "/page?id=5")
                {
                    // The page sets the session cookie, and the download link is served only to a
                    // request that sends it back.
                    c.Response.AddHeader("Set-Cookie", "PHPSESSID=abc; ctoken=tok");
                    // The href is HTML-escaped with &amp;, while the handler expects a plain & in
                    // /get.php?f=1&k=2.
                    return TestServer.SendText(c, "<a href=\"http://dl.doujinstyle.com/get.php?f=1&amp;k=2\">get</a>");
                }
                return PathAndQuery(c) == "/get.php?f=1&k=2" && c.Request.Headers["Cookie"].Contains("PHPSESSID=abc")
                    && TestServer.SendFile(c, Video, false);
            }))
            {
                string folder = EngineTests.NewFolder();
                var download = ThroughProxy(server, "http://www.doujinstyle.com/page?id=5", folder);
                download.NewName = "set.zip";

                Assert.Equal("doujinstyle", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "set.zip")));
            }
        }

        [Fact]
        public void VbulletinLogsInBeforeTheAttachment()
        {
            using (var server = new TestServer(c =>
            {
                // The login POST gets the bbsessionhash cookie only when its form body holds both
                // the user name and the password of the download's credentials; the reply is plain
                // text either way.
                if (PathAndQuery(c) == "/forum/login.php" && c.Request.HttpMethod == "POST")
                {
                    string form = new StreamReader(c.Request.InputStream).ReadToEnd();
                    if (form.Contains("vb_login_username=ann") && form.Contains("vb_login_password=pw"))
                        c.Response.AddHeader("Set-Cookie", "bbsessionhash=s1");
                    return TestServer.SendText(c, "ok");
                }
                string cookie = c.Request.Headers["Cookie"];
                // The attachment is served only with that cookie, so finishing shows the login ran
                // first and its cookie was kept.
                return PathAndQuery(c) == "/forum/attachment.php?id=1" && cookie != null && cookie.Contains("bbsessionhash=s1")
                    && TestServer.SendFile(c, Video, false);
            }))
            {
                string folder = EngineTests.NewFolder();
                // No proxy here: the adapter is chosen from the attachment.php path on the local
                // server.
                var download = EngineTests.NewDownload(server.Url("/forum/attachment.php?id=1"), folder);
                download.Credentials = new Credentials("ann", "pw");
                download.NewName = "attachment.bin";

                Assert.Equal("vbulletin", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "attachment.bin")));
            }
        }

        [Fact]
        public void VbulletinWithoutCredentialsDownloadsTheAttachmentItself()
        {
            // The handler serves the attachment without any cookie check.
            using (var server = new TestServer(c => PathAndQuery(c) == "/forum/attachment.php?id=1" && TestServer.SendFile(c, Video, false)))
            {
                string folder = EngineTests.NewFolder();
                var download = EngineTests.NewDownload(server.Url("/forum/attachment.php?id=1"), folder);
                download.NewName = "attachment.bin";

                Assert.Equal("vbulletin", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "attachment.bin")));
                // Without credentials the adapter goes straight to the attachment and never asks
                // for the login page.
                Assert.DoesNotContain(server.Requests, r => r.Contains("login.php"));
            }
        }

        [Fact]
        public void DefaultAdapterSendsBackTheCookiesOfTheServer()
        {
            using (var server = new TestServer(c =>
            {
                string cookie = c.Request.Headers["Cookie"];
                // A request without the session cookie gets the cookie set and a text reply; only
                // a retry that sends it back gets the file, so a finished download shows the
                // default adapter kept and resent the server's cookie.
                if (cookie == null || !cookie.Contains("session=MQ=="))
                {
                    c.Response.AddHeader("Set-Cookie", "session=MQ==");
                    return TestServer.SendText(c, "login first");
                }
                return TestServer.SendFile(c, Video, false);
            }))
            {
                string folder = EngineTests.NewFolder();
                var download = EngineTests.NewDownload(server.Url("/files/v.flv"), folder);

                Assert.Equal("default", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "v.flv")));
            }
        }

        [Fact]
        public void DefaultAdapterHasNoDiscoveryMethodWithoutHttpOptions()
        {
            var download = EngineTests.NewDownload(new Uri("ftp://127.0.0.1/v.flv"), EngineTests.NewFolder());
            // Removes every HttpOptions entry, so the adapter is initialized with an ftp download
            // that has no HTTP options at all.
            download.ProtocolOptions.RemoveAll(o => o is HttpOptions);
            var adapter = new DefaultAdapter();
            adapter.Initialize(new DownloadProcess { Properties = download });

            Assert.Equal(string.Empty, adapter.DiscoveryMethod);
        }

        [Fact]
        public void RapidshareLogsInOverHttpsWhenTheCertificateIsAccepted()
        {
            TestEnvironment.Register();
            // These options are shared, so the change below is undone in the finally block.
            var options = DWLManager.Configuration.Config.Query<QueueManagerOptions>();
            // The tunnel handler sees each request as method, URL, headers and body, sets the
            // status and extra raw header lines through out parameters, and returns the body
            // bytes.
            using (var server = new TunnelServer((string method, string url, System.Collections.Generic.Dictionary<string, string> headers, string body, out int status, out string extra) =>
            {
                status = 200;
                extra = string.Empty;
                // The HTTPS login POST must carry the file id and the account fields; its empty
                // reply sets the enc cookie as a header line ending in CRLF.
                if (url == "https://rapidshare.com/cgi-bin/premium.cgi" && method == "POST" && body.Contains("fileid=123&") && body.Contains("accountid=ann") && body.Contains("password=pw"))
                {
                    extra = "Set-Cookie: enc=XYZ\r\n";
                    return new byte[0];
                }
                string cookie;
                // The plain HTTP file URL is served only with that cookie; anything else gets 403.
                if (url == "http://rapidshare.com/files/123/set.zip" && headers.TryGetValue("Cookie", out cookie) && cookie.Contains("enc=XYZ"))
                    return Video;
                status = 403;
                return new byte[0];
            }))
            {
                // Each call builds a fresh download in a new folder, so the failed run does not
                // share its folder with the second run.
                Func<DownloadProperties> newDownload = () =>
                {
                    var download = EngineTests.NewDownload(new Uri("http://rapidshare.com/files/123/set.zip"), EngineTests.NewFolder());
                    download.Proxy.Type = ProxyType.Custom;
                    download.Proxy.ProxyAddress = "127.0.0.1";
                    download.Proxy.ProxyPort = server.Port;
                    download.Credentials = new Credentials("ann", "pw");
                    return download;
                };

                // The test certificate is signed by no authority, which fails by default.
                Assert.Equal(DownloadStatus.Failed, EngineTests.Run(newDownload()));

                var accepted = newDownload();
                // Zero clears every certificate error flag, so the unsigned test certificate no
                // longer fails the login.
                options.FailOnCertificateErrors = 0;
                try
                {
                    Assert.Equal("rapidshare", accepted.Adapter);
                    Assert.Equal(DownloadStatus.Finished, EngineTests.Run(accepted));
                    // The folder is read from the download itself, because the lambda keeps it in
                    // no variable.
                    Assert.Equal(Video, File.ReadAllBytes(Path.Combine(accepted.GeneralOptions.DownloadPath, "set.zip")));
                }
                finally
                {
                    // Puts the three flags back in a finally block, so a failed assertion does not
                    // leave certificate checks off for later tests that use the shared options.
                    options.FailOnCertificateErrors = CertificateErrors.RemoteCertificateChainErrors | CertificateErrors.RemoteCertificateNameMismatch | CertificateErrors.RemoteCertificateNotAvailable;
                }
            }
        }

        [Fact]
        public void RapidshareWithoutAccountDownloadsTheFileItself()
        {
            // Only the plain file path is served and there is no login, so finishing shows that
            // without credentials the adapter asks for the file directly through the proxy.
            using (var server = new TestServer(c => PathAndQuery(c) == "/files/123/set.zip" && TestServer.SendFile(c, Video, true)))
            {
                string folder = EngineTests.NewFolder();
                var download = ThroughProxy(server, "http://rapidshare.com/files/123/set.zip", folder);

                Assert.Equal("rapidshare", download.Adapter);
                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "set.zip")));
            }
        }
    }
}
