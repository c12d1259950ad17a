/*
 * Checks that options saved in one program run load back in the next. Each run uses a separate
 * application domain, so the static config store starts empty every time. Values cross the domain
 * boundary only as strings that the remote ProgramRun returns. Further tests cover serializer
 * order, Clone, the fallback after a cancelled folder dialog, and restoring a grid's sort.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Configuration.Presentation;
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
            /// <summary>
            /// ConfigPath is set before any option is queried, so the save goes to the given
            /// folder.
            /// </summary>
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
                // All seven values are joined into one string, which is passed by value back
                // across the domain.
                return string.Join("|", log.ScrollRule, log.ErrorColor.Name, Config.Query<WorkspaceOptions>().PromptDialogs,
                    proxy.Credentials.FullUserName, proxy.Credentials.Password, item.Url, item.Credentials.UserName);
            }

            /// <summary>
            /// A group whose file is missing asks for a folder; the user cancels the dialog.
            /// </summary>
            public string LoadAfterCancel()
            {
                TestEnvironment.Register();
                // Closes the folder dialog as soon as it appears, which acts as the user
                // cancelling.
                ProgramTests.ProgramRun.WhenShown<FilePathDialog>(dialog => dialog.Close());
                // Calls the private dialog method by reflection with a fresh LogOptions; the
                // expected Never shows that the saved default-folder values are loaded, not the
                // blank ones passed in.
                var log = (LogOptions)typeof(Config).GetMethod("ShowChangePathDialog", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new LogOptions() });
                return log.ScrollRule.ToString();
            }
        }

        public sealed class ListFirstOptions : Options
        {
            public ListFirstOptions()
            {
                // Created here because the property has no public setter.
                Names = new List<string>();
            }

            /// <summary>
            /// The collection is declared before the plain Count, which is the order this class
            /// exists to test.
            /// </summary>
            [SaveRule(Rule = SaveRule.Collection, ChildType = typeof(string))]
            public List<string> Names { get; private set; }

            public int Count { get; set; }
        }

        private static T InNewRun<T>(Func<ProgramRun, T> action)
        {
            // A unique name per domain, plus the current setup information, so the run loads the
            // same assemblies from the same base folder.
            AppDomain domain = AppDomain.CreateDomain("run" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // ProgramRun derives from MarshalByRefObject, so this returns a proxy whose calls
                // run inside the new domain.
                var run = (ProgramRun)domain.CreateInstanceAndUnwrap(typeof(ProgramRun).Assembly.FullName, typeof(ProgramRun).FullName);
                return action(run);
            }
            finally
            {
                // Unloading discards that domain's static state, the config store included, even
                // when the action throws.
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void SavedOptionsLoadBackInTheNextRun()
        {
            // A fresh temp folder keeps files from other runs out.
            string folder = Path.Combine(Path.GetTempPath(), "dwlm-" + Guid.NewGuid().ToString("N"));
            InNewRun(run => { run.Save(folder); return 0; });

            Assert.True(File.Exists(Path.Combine(folder, "config2.xml")));
            Assert.Equal(@"Never|Purple|RemoveHost|dom\bob|secret|ftp://host/pub/|ann", InNewRun(run => run.Load()));
        }

        [Fact]
        public void CancelledFolderDialogKeepsTheSettingsOfTheDefaultFolder()
        {
            // Saves into the default folder, which the cancelled dialog then falls back to.
            InNewRun(run => { run.Save(Config.GetDefaultDirectory().FullName); return 0; });

            Assert.Equal("Never", InNewRun(run => run.LoadAfterCancel()));
        }

        [Fact]
        public void CloneKeepsTheEnabledValues()
        {
            var options = new ProxyOptions();
            options.AddEnabledValue("ProxyAddress");

            // The enabled value set on the original must survive Clone.
            Assert.True(options.Clone().IsEnabled("ProxyAddress"));
        }

        [Fact]
        public void PlainValueDeclaredAfterACollectionIsSavedAndRead()
        {
            var options = new ListFirstOptions { Count = 3 };
            options.Names.Add("a");
            var text = new StringWriter();
            using (var xml = XmlWriter.Create(text))
                new OptionsSerializer().Write(options, xml);

            var read = new ListFirstOptions();
            new OptionsSerializer().Read(read, XmlReader.Create(new StringReader(text.ToString())));
            // Both values are compared in one string: 3 for Count and the single name a.
            Assert.Equal("3 a", read.Count + " " + string.Join(",", read.Names));
        }

        [Fact]
        public void StoredSortByAColumnTheGridNoLongerHasIsSkipped()
        {
            var grid = new DataGridView();
            grid.Columns.Add("Name", "Name");
            // Stores a sorted column the grid lacks, under the ConfigTests prefix that
            // LoadGridState is given.
            ApplicationRegistry.SetValue("ConfigTests.SortedColumn", "Renamed");

            typeof(EnvironmentViewState).GetMethod("LoadGridState", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { grid, "ConfigTests" });
            // The unknown name is skipped rather than sorted, which leaves no sorted column.
            Assert.Null(grid.SortedColumn);
        }
    }
}
