using System;
using System.Drawing;
using System.IO;
using DWLManager.Configuration;
using DWLManager.Core.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.FtpManager.Configuration;
using DWLManager.Logging.Configuration;
using DWLManager.Workspace.Configuration;
using Xunit;

namespace DWLManager.Tests
{
    public sealed class ConfigTests
    {
        /// <summary>
        /// Each run of the program gets an application domain of its own, so the store starts
        /// empty as it does at a start.
        /// </summary>
        public sealed class ProgramRun : MarshalByRefObject
        {
            public void Save(string folder)
            {
                TestEnvironment.Register();
                Config.ConfigPath = folder;

                Config.Query<LogOptions>().ScrollRule = LogScroll.Never;
                Config.Query<LogOptions>().ErrorColor = Color.Purple;
                Config.Query<WorkspaceOptions>().PromptDialogs = PromptDialogs.RemoveHost;
                Config.Query<ProxyOptions>().Credentials = new Credentials(@"dom\bob", "secret");
                var history = Config.Query<ExplorerHistoryOptions>();
                history.History.Add(new HistoryItem(new Uri("ftp://host/pub/"), "ann", "pw"));
                Config.Save();
            }

            public string Load()
            {
                TestEnvironment.Register();
                var log = Config.Query<LogOptions>();
                var proxy = Config.Query<ProxyOptions>();
                var item = Config.Query<ExplorerHistoryOptions>().History[0];
                return string.Join("|", log.ScrollRule, log.ErrorColor.Name, Config.Query<WorkspaceOptions>().PromptDialogs,
                    proxy.Credentials.FullUserName, proxy.Credentials.Password, item.Url, item.Credentials.UserName);
            }
        }

        private static T InNewRun<T>(Func<ProgramRun, T> action)
        {
            AppDomain domain = AppDomain.CreateDomain("run" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var run = (ProgramRun)domain.CreateInstanceAndUnwrap(typeof(ProgramRun).Assembly.FullName, typeof(ProgramRun).FullName);
                return action(run);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void SavedOptionsLoadBackInTheNextRun()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dwlm-" + Guid.NewGuid().ToString("N"));
            InNewRun(run => { run.Save(folder); return 0; });

            Assert.True(File.Exists(Path.Combine(folder, "config2.xml")));
            Assert.Equal(@"Never|Purple|RemoveHost|dom\bob|secret|ftp://host/pub/|ann", InNewRun(run => run.Load()));
        }
    }
}
