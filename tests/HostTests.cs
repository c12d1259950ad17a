using System;
using DWLManager.Configuration;
using DWLManager.Core.Network;
using DWLManager.DownloadManager;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.HostManager.Configuration;
using Xunit;

namespace DWLManager.Tests
{
    [Collection("Engine")]
    public sealed class HostTests
    {
        [Fact]
        public void DownloadFromARegisteredHostTakesItsCredentialsAndTickedSettings()
        {
            TestEnvironment.Register();
            var hosts = Config.Query<HostManagerOptions>().Hosts;
            var host = new Host { HostName = "*.example.com", Credentials = new Credentials("ann", "pw") };
            host.GeneralOptions.Priority = DownloadPriority.High;
            host.GeneralOptions.AddEnabledValue("Priority");
            host.GeneralOptions.Timeout = Timeout.Sec5;
            hosts.Add(host);
            try
            {
                var fromHost = new DownloadProperties();
                var elsewhere = new DownloadProperties();
                var analyzer = new UrlAnalyzer(false);
                analyzer.InitializeDownload(fromHost, null, new Uri("http://files.example.com/a.zip"));
                analyzer.InitializeDownload(elsewhere, null, new Uri("http://example.org/a.zip"));

                Assert.Equal("ann", fromHost.Credentials.UserName);
                Assert.Equal(DownloadPriority.High, fromHost.GeneralOptions.Priority);
                Assert.Equal(Timeout.Sec30, fromHost.GeneralOptions.Timeout);
                Assert.Null(elsewhere.Credentials);
                Assert.Equal(DownloadPriority.Normal, elsewhere.GeneralOptions.Priority);
            }
            finally
            {
                hosts.Remove(host);
            }
        }
    }
}
