using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DWLManager.Configuration;
using DWLManager.DownloadManager;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.FileSystem.Disk;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Network.Protocols.Http;
using Xunit;

// Each application domain a test starts writes the settings store on its own, and two domains
// writing it at once meet a sharing violation, so no two tests overlap.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DWLManager.Tests
{
    /// <summary>
    /// Downloads run one at a time through the program's queue.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public sealed class EngineCollection
    {
    }

    /// <summary>
    /// Shares the "Engine" collection with the adapter tests, because all of them use the single
    /// queue instance.
    /// </summary>
    [Collection("Engine")]
    public sealed class EngineTests
    {
        /// <summary>
        /// 300000 bytes of i * 7 cut to a byte.
        /// </summary>
        private static readonly byte[] Small = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7)).ToArray();

        internal static DownloadProperties NewDownload(Uri url, string folder)
        {
            // Registers the test environment before any settings are read.
            TestEnvironment.Register();
            var properties = new DownloadProperties { Url = url };
            new UrlAnalyzer(false).InitializeDownloads(new[] { properties });
            // The first adapter listed for the URL is the one the adapter tests assert.
            properties.Adapter = DownloadAdapterManager.ObtainAdaptersInformation(url).First().Key;
            properties.GeneralOptions.DownloadPath = folder;
            return properties;
        }

        internal static string NewFolder()
        {
            // A unique folder per call, so saved names never clash between tests.
            string folder = Path.Combine(Path.GetTempPath(), "dwlm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Queues the download and waits until it completes or fails.
        /// </summary>
        internal static DownloadStatus Run(DownloadProperties properties, RecordingIndicator indicator = null, Action<Guid> whileRunning = null)
        {
            var key = Guid.NewGuid();
            var done = new ManualResetEvent(false);
            // The queue is shared, so only events for this key count. Completed and Failed both
            // end the wait, and the status read afterwards tells which one happened.
            EventHandler<DownloadEventArgs> finished = (o, e) => { if (e.Key == key) done.Set(); };
            var queue = QueueManager.Instance;
            queue.DownloadCompleted += finished;
            queue.DownloadFailed += finished;
            try
            {
                queue.QueueDowload<DownloadProcess>(key, properties, indicator ?? new RecordingIndicator(), new RecordingLog());
                // Runs on the test thread after queueing, so its actions happen while the download
                // is in progress.
                whileRunning?.Invoke(key);
                // Fails instead of hanging when no end event comes within 90 seconds.
                Assert.True(done.WaitOne(TimeSpan.FromSeconds(90)), "the download did not end");
                return queue.QueryStatus(key);
            }
            finally
            {
                // Done in finally, so a failing test leaves no handler or queued entry behind.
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

        [Fact]
        public void LargeFileIsSplitOverTwoConnections()
        {
            // 3 MB of i % 251. The period does not divide 1024, so a shifted block shows as a
            // difference.
            byte[] data = Enumerable.Range(0, 3 * 1048576).Select(i => (byte)(i % 251)).ToArray();
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            using (var server = new TestServer(c => TestServer.SendFile(c, data, true)))
            {
                // With a 1 MB threshold the 3 MB file is split. MB10 is restored afterwards.
                options.AccelerateFileSize = FileSize.MB1;
                try
                {
                    string folder = NewFolder();
                    var indicator = new RecordingIndicator();

                    Assert.Equal(DownloadStatus.Finished, Run(NewDownload(server.Url("/big.bin"), folder), indicator));
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "big.bin")));
                    // 3145728 bytes split in half: the second connection asks for 1572864-3145727.
                    Assert.Contains(server.Requests, r => r.EndsWith(" bytes=1572864-3145727"));
                    // The total equals the file length, so each segment's progress is counted
                    // once.
                    Assert.Equal(data.Length, indicator.Total);
                }
                finally
                {
                    options.AccelerateFileSize = FileSize.MB10;
                }
            }
        }

        [Fact]
        public void ServerThatRefusesRangesIsReadOverOneConnection()
        {
            byte[] data = Enumerable.Range(0, 3 * 1048576).Select(i => (byte)(i % 251)).ToArray();
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            using (var server = new TestServer(c =>
            {
                // The server refuses ranges, so the file is read whole despite the 1 MB threshold.
                c.Response.AddHeader("Accept-Ranges", "none");
                return TestServer.SendFile(c, data, false);
            }))
            {
                options.AccelerateFileSize = FileSize.MB1;
                try
                {
                    string folder = NewFolder();

                    Assert.Equal(DownloadStatus.Finished, Run(NewDownload(server.Url("/whole.bin"), folder)));
                    Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "whole.bin")));
                }
                finally
                {
                    options.AccelerateFileSize = FileSize.MB10;
                }
            }
        }

        [Fact]
        public void PausedDownloadResumesWhereItStopped()
        {
            byte[] data = Enumerable.Range(0, 1000000).Select(i => (byte)(i % 253)).ToArray();
            using (var server = new TestServer(c => TestServer.SendFile(c, data, true, 200000)))
            {
                string folder = NewFolder();
                var indicator = new RecordingIndicator();
                var queue = QueueManager.Instance;

                var status = Run(NewDownload(server.Url("/slow.bin"), folder), indicator, key =>
                {
                    // Waits for 100000 bytes, so the pause comes in the middle of the download.
                    while (indicator.Total < 100000)
                        Thread.Sleep(50);
                    queue.PauseDownload(key);
                    // The status is already Paused when PauseDownload returns.
                    Assert.Equal(DownloadStatus.Paused, queue.QueryStatus(key));
                    Thread.Sleep(500);
                    queue.StartDownload(key);
                });

                Assert.Equal(DownloadStatus.Finished, status);
                Assert.Equal(data, File.ReadAllBytes(Path.Combine(folder, "slow.bin")));
                // A range that does not start at 0 shows the download resumed instead of starting
                // over.
                Assert.Contains(server.Requests, r => r.Contains(" bytes=") && !r.Contains(" bytes=0-"));
            }
        }

        [Fact]
        public void StoppedDownloadKeepsItsFileUnlessStoppedOnesAreRemoved()
        {
            byte[] data = Enumerable.Range(0, 1000000).Select(i => (byte)(i % 251)).ToArray();
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            using (var server = new TestServer(c => TestServer.SendFile(c, data, true, 200000)))
            {
                string folder = NewFolder();
                string file = Path.Combine(folder, "stopped.bin");
                var indicator = new RecordingIndicator();
                var queue = QueueManager.Instance;
                var kept = new System.Collections.Generic.List<bool>();
                // Overwrite lets the restart reuse the existing file without the select dialog.
                options.ExistingFileAction = ExistingFileAction.Overwrite;
                try
                {
                    var status = Run(NewDownload(server.Url("/stopped.bin"), folder), indicator, key =>
                    {
                        // None keeps the stopped file and AbortedOnly removes it, giving the
                        // expected { true, false }.
                        foreach (var rule in new[] { RemoveFileCondition.None, RemoveFileCondition.AbortedOnly })
                        {
                            options.RemoveFile = rule;
                            // On the second round the total is already past 100000, so the wait is
                            // also for the restart to reach Started.
                            while (indicator.Total < 100000 || queue.QueryStatus(key) != DownloadStatus.Started)
                                Thread.Sleep(50);
                            queue.StopDownload(key);
                            // Checked as soon as StopDownload returns.
                            kept.Add(File.Exists(file));
                            queue.StartDownload(key);
                        }
                    });

                    Assert.Equal(DownloadStatus.Finished, status);
                    Assert.Equal(new[] { true, false }, kept);
                    Assert.Equal(data, File.ReadAllBytes(file));
                }
                finally
                {
                    options.RemoveFile = RemoveFileCondition.None;
                    options.ExistingFileAction = ExistingFileAction.ShowSelectDialog;
                }
            }
        }

        [Fact]
        public void TrafficLimitSlowsTheDownload()
        {
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            using (var server = new TestServer(c => TestServer.SendFile(c, Small, false)))
            {
                options.TrafficUsage = TrafficUsage.Minimum;
                try
                {
                    var indicator = new RecordingIndicator();
                    // If the start is never recorded, the elapsed time is negative and the
                    // assertion fails.
                    var started = DateTime.MaxValue;

                    Assert.Equal(DownloadStatus.Finished, Run(NewDownload(server.Url("/limited.bin"), NewFolder()), indicator, key =>
                    {
                        // Timing begins at the first progress, so connection setup is not counted.
                        while (indicator.Total == 0)
                            Thread.Sleep(10);
                        started = DateTime.Now;
                    }));
                    // 300000 bytes must take over a second under Minimum.
                    Assert.True((DateTime.Now - started).TotalSeconds > 1);
                }
                finally
                {
                    options.TrafficUsage = TrafficUsage.Full;
                }
            }
        }

        [Fact]
        public void FailingServerIsRetriedUntilTheErrorLimit()
        {
            int requests = 0;
            using (var server = new TestServer(c =>
            {
                // The first request finds the file; every later one fails.
                if (Interlocked.Increment(ref requests) == 1)
                    return TestServer.SendFile(c, Small, false);
                c.Response.StatusCode = 500;
                return true;
            }))
            {
                var download = NewDownload(server.Url("/broken.bin"), NewFolder());
                // One request that finds the file plus ten failed ones under Error10 give the 11
                // requests checked below.
                download.GeneralOptions.ErrorLimit = ErrorLimit.Error10;
                // Short retries let all ten fit inside the 90-second wait.
                download.GeneralOptions.RetryTime = RetryTime.Sec1;

                Assert.Equal(DownloadStatus.Failed, Run(download));
                Assert.Equal(11, requests);
            }
        }

        [Fact]
        public void ConnectionClosedEarlyIsResumed()
        {
            int requests = 0;
            using (var server = new TestServer(c =>
            {
                // The download's first request ends a third of the way in.
                if (Interlocked.Increment(ref requests) != 2)
                    return TestServer.SendFile(c, Small, true);
                // The full length is announced, so aborting after 100000 of 300000 bytes reads as
                // an early close.
                c.Response.ContentLength64 = Small.Length;
                c.Response.OutputStream.Write(Small, 0, 100000);
                c.Response.Abort();
                return true;
            }))
            {
                string folder = NewFolder();
                var download = NewDownload(server.Url("/cut.bin"), folder);
                download.GeneralOptions.RetryTime = RetryTime.Sec1;

                Assert.Equal(DownloadStatus.Finished, Run(download));
                Assert.Equal(Small, File.ReadAllBytes(Path.Combine(folder, "cut.bin")));
            }
        }

        [Fact]
        public void UnknownSchemeFails()
        {
            // No protocol handles "foo", so the download fails.
            Assert.Equal(DownloadStatus.Failed, Run(NewDownload(new Uri("foo://host/file.zip"), NewFolder())));
        }

        [Fact]
        public void ServerNameComesFromContentDisposition()
        {
            using (var server = new TestServer(c =>
            {
                // The quoted name from the header is used instead of "get".
                c.Response.AddHeader("Content-Disposition", "attachment; filename=\"report.pdf\"");
                return TestServer.SendFile(c, Small, false);
            }))
            {
                string folder = NewFolder();

                Assert.Equal(DownloadStatus.Finished, Run(NewDownload(server.Url("/get?id=7"), folder)));
                Assert.Equal(Small, File.ReadAllBytes(Path.Combine(folder, "report.pdf")));
            }
        }

        [Fact]
        public void ExistingFileIsOverwrittenOrKeptBesideANewName()
        {
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            using (var server = new TestServer(c => TestServer.SendFile(c, Small, false)))
            {
                try
                {
                    string folder = NewFolder();
                    string existing = Path.Combine(folder, "data.bin");

                    File.WriteAllText(existing, "old");
                    options.ExistingFileAction = ExistingFileAction.Overwrite;
                    Assert.Equal(DownloadStatus.Finished, Run(NewDownload(server.Url("/data.bin"), folder)));
                    Assert.Equal(Small, File.ReadAllBytes(existing));

                    File.WriteAllText(existing, "old");
                    // Autogenerate keeps the old file and saves the download under "data (1).bin".
                    options.ExistingFileAction = ExistingFileAction.Autogenerate;
                    Assert.Equal(DownloadStatus.Finished, Run(NewDownload(server.Url("/data.bin"), folder)));
                    Assert.Equal("old", File.ReadAllText(existing));
                    Assert.Equal(Small, File.ReadAllBytes(Path.Combine(folder, "data (1).bin")));

                    // StopDownload fails the download and leaves the old file unchanged.
                    options.ExistingFileAction = ExistingFileAction.StopDownload;
                    Assert.Equal(DownloadStatus.Failed, Run(NewDownload(server.Url("/data.bin"), folder)));
                    Assert.Equal("old", File.ReadAllText(existing));
                }
                finally
                {
                    // Restores the setting the other tests expect.
                    options.ExistingFileAction = ExistingFileAction.ShowSelectDialog;
                }
            }
        }

        [Fact]
        public void RemovedDownloadRaisesNoMoreEvents()
        {
            // An unknown scheme, so nothing is actually transferred.
            var download = NewDownload(new Uri("foo://host/file.zip"), NewFolder());
            var queue = QueueManager.Instance;
            var key = Guid.NewGuid();
            int events = 0;
            EventHandler<DownloadEventArgs> count = (o, e) => { if (e.Key == key) events++; };
            queue.DownloadStopped += count;
            queue.DownloadTagChanged += count;
            try
            {
                queue.QueueDowload<DownloadProcess>(key, download, new RecordingIndicator(), new RecordingLog());
                queue.RemoveDownload(key);
                // Changed after removal. Neither stop nor tag events may follow.
                download.GeneralOptions.DownloadTag = "later";

                Assert.False(queue.IsRegistered(key));
                Assert.Equal(0, events);
            }
            finally
            {
                queue.DownloadStopped -= count;
                queue.DownloadTagChanged -= count;
            }
        }

        [Fact]
        public void FailedDownloadIsRestartedOnlyAfterTheWaitingOneAboveIt()
        {
            TestEnvironment.Register();
            var options = Config.Query<QueueManagerOptions>();
            var queue = QueueManager.Instance;
            var keys = new[] { Guid.NewGuid(), Guid.NewGuid() };
            var started = new System.Collections.Concurrent.ConcurrentQueue<Guid>();
            EventHandler<DownloadEventArgs> record = (o, e) => started.Enqueue(e.Key);
            queue.DownloadStarted += record;
            // Nothing starts until both downloads are queued and the restart option is set.
            options.SuspendQueue = true;
            try
            {
                var failed = NewDownload(new Uri("foo://host/failed.zip"), NewFolder());
                // Marks this download as one that failed before, which makes it a candidate for
                // auto restart.
                failed.State.PreviousStatus = DownloadStatus.Failed;
                // The waiting download is queued first, above the failed one.
                queue.QueueDowload<DownloadProcess>(keys[0], NewDownload(new Uri("foo://host/waiting.zip"), NewFolder()), new RecordingIndicator(), new RecordingLog());
                queue.QueueDowload<DownloadProcess>(keys[1], failed, new RecordingIndicator(), new RecordingLog());
                options.AutoRestartFailed = true;
                options.SuspendQueue = false;
                // Waits at most 100 * 50 ms = 5 seconds for a first start.
                for (int i = 0; i < 100 && started.IsEmpty; i++)
                    Thread.Sleep(50);

                // Guid.Empty when nothing started, which fails the comparison.
                Assert.Equal(keys[0], started.FirstOrDefault());
            }
            finally
            {
                options.SuspendQueue = options.AutoRestartFailed = false;
                queue.DownloadStarted -= record;
                foreach (var key in keys)
                    queue.RemoveDownload(key);
            }
        }

        [Fact]
        public void DefaultFolderIsTheDownloadsFolderAlsoWhenItIsMissing()
        {
            TestEnvironment.Register();
            string downloads = Path.Combine(Config.GetDefaultDirectory().FullName, "Downloads");
            string aside = downloads + "-" + Guid.NewGuid().ToString("N");
            // Created first so the move cannot fail, then moved aside so the folder is missing.
            Directory.CreateDirectory(downloads);
            Directory.Move(downloads, aside);
            try
            {
                // The path is still the Downloads folder even though that folder does not exist.
                Assert.Equal(downloads, new DownloadProcessOptions().DownloadPath);
            }
            finally
            {
                // Removes the folder if the check created it, so the move back can succeed.
                if (Directory.Exists(downloads))
                    Directory.Delete(downloads);
                Directory.Move(aside, downloads);
            }
        }

        [Fact]
        public void HighPriorityConnectionNeverWaitsAndLowWaitsForTheOthers()
        {
            TestEnvironment.Register();
            var queue = QueueManager.Instance;
            Func<DownloadPriority, int> delay = priority =>
            {
                var download = NewDownload(new Uri("foo://host/file.zip"), NewFolder());
                download.GeneralOptions.Priority = priority;
                var process = new DownloadProcess();
                process.Initialize(Guid.NewGuid(), download, new RecordingLog(), new RecordingIndicator(), new DiskFileSystem());
                // A private method reached by reflection. It takes the elapsed time and returns a
                // delay.
                var correctPriority = typeof(DownloadConnection).GetMethod("CorrectPriority", BindingFlags.NonPublic | BindingFlags.Instance);
                return (int)correctPriority.Invoke(new HttpDownloadConnection(process), new object[] { TimeSpan.FromMilliseconds(10) });
            };
            // The queue's timer clears the counters under this lock on every pass.
            lock (queue.Queue)
            {
                // One high and one low download active: high must get no delay, and low must wait.
                queue.Statistics.ActiveDownloadsHighPriority = 1;
                queue.Statistics.ActiveDownloadsLowPriority = 1;
                try
                {
                    Assert.Equal(0, delay(DownloadPriority.High));
                    Assert.True(delay(DownloadPriority.Low) > 0);
                }
                finally
                {
                    // Cleared while the lock is still held.
                    queue.Statistics.Clear();
                }
            }
        }

        [Fact]
        public void DroppedConnectionIsCountedOff()
        {
            var process = new DownloadProcess();
            process.Initialize(Guid.NewGuid(), NewDownload(new Uri("foo://host/file.zip"), NewFolder()), new RecordingLog(), new RecordingIndicator(), new DiskFileSystem());
            process.Connections.Add(new StoppingConnection(process));
            process.Connections.Add(new StoppingConnection(process));
            // The count is set by reflection to match the two connections added.
            typeof(DownloadProcess).GetProperty("ActiveConnectionsCount").SetValue(process, 2);

            Assert.True(process.DropConnection());
            // Busy stays true while the drop is under way.
            while (process.Busy)
                Thread.Sleep(10);
            // Exactly one connection is counted off.
            Assert.Equal(1, process.ActiveConnectionsCount);
        }
    }
}
