using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Presentation;
using DWLManager.Startup;
using DWLManager.Startup.Activation;
using DWLManager.Startup.CommandLine;
using DWLManager.Workspace;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.State;
using Xunit;

namespace DWLManager.Tests
{
    /// <summary>
    /// The program as it starts: each run gets an application domain of its own and a thread
    /// that can own windows, and starts as Program.Main does once it is the only instance.
    /// </summary>
    [Collection("Engine")]
    public sealed class ProgramTests
    {
        /// <summary>
        /// Once the settings key exists, a missing queue file is reported in a message box, as
        /// after a user deleted it; the runs start with a queue file.
        /// </summary>
        public ProgramTests()
        {
            TestEnvironment.Register();
            string path = Configuration.Config.Query<DownloadManager.Configuration.QueueManagerOptions>().QueueDefinitionPath;
            if (!System.IO.File.Exists(path))
                DownloadManager.QueueDefinition.CreateQueue(path).Save();
        }

        public sealed class ProgramRun : MarshalByRefObject
        {
            public string Run(string scenario)
            {
                string result = null;
                var thread = new Thread(() =>
                {
                    try
                    {
                        var main = new Main();
                        var environment = new ApplicationEnvironment(main, new CommandLineProperties());
                        typeof(Program).GetProperty("Environment").SetValue(null, environment, null);
                        environment.Initialize();
                        result = (string)typeof(ProgramRun).GetMethod(scenario).Invoke(this, new object[] { main });
                        main.Close();
                    }
                    catch (Exception ex)
                    {
                        result = "error: " + ex;
                    }
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
                return result;
            }

            public string Started(Main main)
            {
                return main.Pages.Count + " " + (main.CurrentPage is DownloadPage) + " " + main.Visible;
            }

            public string HandedUrl(Main main)
            {
                string seen = null;
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (o, e) =>
                {
                    var dialog = Application.OpenForms.OfType<ConfigureDownloadDialog>().FirstOrDefault();
                    if (dialog != null && dialog.Visible)
                    {
                        timer.Stop();
                        seen = string.Join(" ", dialog.EnumerateDownloads().Select(d => d.Url));
                        dialog.Close();
                    }
                };
                timer.Start();
                new ActivationService().AddUrl("http://host/files/a.zip");
                return seen;
            }

            public string States(Main main)
            {
                var strip = new ToolStrip();
                foreach (string tag in new[] { "DownloadManager,HasCurrentAny", "VisibleElements,DownloadPage", "VisibleElements,HostManagerPage", "Log,HasAny,StatusBar" })
                    strip.Items.Add(new ToolStripMenuItem(tag) { Tag = tag });

                main.CurrentPage.DisplayControl.ClearSelection();
                main.LogView.Rows.Clear();
                CommandStateManager.Apply(main.CurrentPage, strip);
                return string.Join(" ", strip.Items.Cast<ToolStripMenuItem>().Select(i => (i.Enabled ? "E" : "D") + (i.Checked ? "C" : "U")));
            }

            public string Queue(Main main)
            {
                var page = (DownloadPage)main.CurrentPage;
                if (!page.AllDownloads.Any())
                {
                    page.AddDownloads(new[] { new DownloadProperties { Url = new Uri("foo://host/kept.zip") } }, false);
                    main.SplitterDistance = 300;
                    main.LogView.Columns["Message"].Width = 321;
                    return "saved";
                }
                return page.AllDownloads.Count() + " " + DownloadManager.QueueManager.Instance.QueryProperties(page.AllDownloads.First()).Url
                    + " " + main.SplitterDistance + " " + main.LogView.Columns["Message"].Width;
            }
        }

        private static string InNewRun(string scenario)
        {
            AppDomain domain = AppDomain.CreateDomain("run" + Guid.NewGuid().ToString("N"), null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                var run = (ProgramRun)domain.CreateInstanceAndUnwrap(typeof(ProgramRun).Assembly.FullName, typeof(ProgramRun).FullName);
                return run.Run(scenario);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void StartShowsTheMainWindowOnTheDownloadPage()
        {
            Assert.Equal("1 True True", InNewRun("Started"));
        }

        [Fact]
        public void UrlHandedToTheProgramOpensTheAddDialog()
        {
            Assert.Equal("http://host/files/a.zip", InNewRun("HandedUrl"));
        }

        [Fact]
        public void CommandsAreEnabledAndCheckedByTheirTags()
        {
            // No download is selected; the download page is current, the host page is not; the
            // log is empty and the status bar shown.
            Assert.Equal("DU EC EU DC", InNewRun("States"));
        }

        [Fact]
        public void QueueAndLayoutComeBackAfterARestart()
        {
            Assert.Equal("saved", InNewRun("Queue"));
            Assert.Equal("1 foo://host/kept.zip 300 321", InNewRun("Queue"));
        }
    }
}
