using System;
using System.IO;
using System.Linq;
using System.Threading;
using DWLManager.Configuration;
using DWLManager.DownloadManager;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using Xunit;

namespace DWLManager.Tests
{
    /// <summary>
    /// Downloads run one at a time through the program's queue.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public sealed class EngineCollection
    {
    }

    [Collection("Engine")]
    public sealed class EngineTests
    {
        private static readonly byte[] Small = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();

        internal static DownloadProperties NewDownload(Uri url, string folder)
        {
            TestEnvironment.Register();
            var properties = new DownloadProperties { Url = url };
            new UrlAnalyzer(false).InitializeDownloads(new[] { properties });
            properties.Adapter = DownloadAdapterManager.ObtainAdaptersInformation(url).First().Key;
            properties.GeneralOptions.DownloadPath = folder;
            return properties;
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dwlm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Queues the download and waits until it completes or fails.
        /// </summary>
        internal static DownloadStatus Run(DownloadProperties properties, RecordingLog log = null, Action<Guid> whileRunning = null)
        {
            var key = Guid.NewGuid();
            var done = new ManualResetEvent(false);
            EventHandler<DownloadEventArgs> finished = (o, e) => { if (e.Key == key) done.Set(); };
            var queue = QueueManager.Instance;
            queue.DownloadCompleted += finished;
            queue.DownloadFailed += finished;
            try
            {
                queue.QueueDowload<DownloadProcess>(key, properties, new RecordingIndicator(), log ?? new RecordingLog());
                whileRunning?.Invoke(key);
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(90)), "the download did not end");
                return queue.QueryStatus(key);
            }
            finally
            {
                queue.DownloadCompleted -= finished;
                queue.DownloadFailed -= finished;
                queue.RemoveDownload(key);
            }
        }

        [Fact]
        public void QueuedUrlIsDownloadedByteForByte()
        {
            using (var server = new TestServer(c => TestServer.SendFile(c, Small, false)))
            {
                string folder = NewFolder();
                var download = NewDownload(server.Url("/files/data.bin"), folder);

                Assert.Equal(DownloadStatus.Finished, Run(download));
                Assert.Equal(Small, File.ReadAllBytes(Path.Combine(folder, "data.bin")));
            }
        }
    }
}
