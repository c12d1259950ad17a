using System.IO;
using System.Linq;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using Xunit;

namespace DWLManager.Tests
{
    /// <summary>
    /// FTP downloads through the program's queue, from a real FTP server on this machine.
    /// </summary>
    [Collection("Engine")]
    public sealed class FtpTests
    {
        private static readonly byte[] Small = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();

        [Fact]
        public void QueuedFtpUrlIsDownloadedByteForByte()
        {
            using (var server = new FtpServer())
            {
                server.AddFile("data.bin", Small);
                string folder = EngineTests.NewFolder();

                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(EngineTests.NewDownload(server.Url("/data.bin"), folder)));
                Assert.Equal(Small, File.ReadAllBytes(Path.Combine(folder, "data.bin")));
                Assert.Contains("USER anonymous", server.Commands);
            }
        }

        [Fact]
        public void CredentialsLogIn()
        {
            using (var server = new FtpServer("tester", "secret"))
            {
                server.AddFile("data.bin", Small);
                string folder = EngineTests.NewFolder();
                var download = EngineTests.NewDownload(server.Url("/data.bin"), folder);
                download.Credentials = new DWLManager.Core.Network.Credentials("tester", "secret");

                Assert.Equal(DownloadStatus.Finished, EngineTests.Run(download));
                Assert.Equal(Small, File.ReadAllBytes(Path.Combine(folder, "data.bin")));
                Assert.Contains("USER tester", server.Commands);
            }
        }

        [Fact]
        public void WrongCredentialsFail()
        {
            using (var server = new FtpServer("tester", "secret"))
            {
                server.AddFile("data.bin", Small);
                string folder = EngineTests.NewFolder();
                var download = EngineTests.NewDownload(server.Url("/data.bin"), folder);
                download.Credentials = new DWLManager.Core.Network.Credentials("tester", "wrong");

                Assert.Equal(DownloadStatus.Failed, EngineTests.Run(download));
                Assert.False(File.Exists(Path.Combine(folder, "data.bin")));
                Assert.DoesNotContain(server.Commands, c => c.StartsWith("RETR"));
            }
        }

        [Fact]
        public void LargeFileIsSplitOverTwoConnections()
        {
            byte[] data = Enumerable.Range(0, 3 * 1048576).Select(i => (byte)(i % 251)).ToArray();
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            using (var server = new FtpServer())
            {
                server.AddFile("big.bin", data);
                options.AccelerateFileSize = FileSize.MB1;
                try
                {
                    string folder = EngineTests.NewFolder();
                    var indicator = new RecordingIndicator();

                    Assert.Equal(DownloadStatus.Finished, EngineTests.Run(EngineTests.NewDownload(server.Url("/big.bin"), folder), indicator));
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "big.bin")));
                    Assert.Contains("REST 1572864", server.Commands);
                    Assert.Equal(data.Length, indicator.Total);
                }
                finally
                {
                    options.AccelerateFileSize = FileSize.MB10;
                }
            }
        }
    }
}
