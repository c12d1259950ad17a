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
                WhenShown<ConfigureDownloadDialog>(dialog =>
                {
                    seen = string.Join(" ", dialog.EnumerateDownloads().Select(d => d.Url));
                    dialog.Close();
                });
                new ActivationService().AddUrl("http://host/files/a.zip");
                // The hand-over returns before the dialog opens, so a second start exits at once.
                bool returnedFirst = seen == null;
                WaitUntil(() => seen != null);
                return returnedFirst + " " + seen;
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

            public string Filters(Main main)
            {
                var page = (DownloadPage)main.CurrentPage;
                var queue = DownloadManager.QueueManager.Instance;
                Configuration.Config.Query<DownloadManager.Configuration.QueueManagerOptions>().SuspendQueue = true;
                var options = Configuration.Config.Query<DownloadManager.Configuration.DownloadManagerDisplayOptions>();
                var downloads = new[] { "foo://host/a.zip", "foo://host/b.zip", "foo://host/c.mp3" }
                    .Select(url => new DownloadProperties { Url = new Uri(url) }).ToArray();
                downloads[2].GeneralOptions.DownloadTag = "x";
                page.AddDownloads(downloads, false);
                var keys = page.AllDownloads.ToArray();
                queue.PauseDownload(keys.First(k => queue.QueryProperties(k) == downloads[1]));
                downloads[1].CompletedTime = DateTime.Now.AddDays(-10);

                Func<string> visible = () =>
                {
                    page.ApplyFilter();
                    return string.Join(",", page.DisplayControl.Rows.Cast<DataGridViewRow>().Where(r => r.Visible && keys.Contains((Guid)r.Tag))
                        .Select(r => queue.QueryProperties((Guid)r.Tag).Url.Segments.Last()));
                };

                var results = new System.Collections.Generic.List<string> { visible() };
                options.FilterStatus = DownloadManager.Configuration.FilterStatus.Paused;
                results.Add(visible());
                options.FilterStatus = DownloadManager.Configuration.FilterStatus.Default;
                options.FilterFileType = DownloadManager.Configuration.FileType.Music;
                results.Add(visible());
                options.FilterFileType = DownloadManager.Configuration.FileType.All;
                options.FilterTag = "x";
                results.Add(visible());
                options.FilterTag = null;
                options.FilterTime = DownloadManager.Configuration.TimePeriod.LastWeek;
                results.Add(visible());
                options.FilterTime = DownloadManager.Configuration.TimePeriod.All;
                Configuration.Config.Query<DownloadManager.Configuration.QueueManagerOptions>().SuspendQueue = false;
                Remove(keys);
                return string.Join(" ", results);
            }

            /// <summary>
            /// Runs share the saved queue, so each removes the downloads it added.
            /// </summary>
            private static void Remove(params Guid[] keys)
            {
                foreach (var key in keys)
                    DownloadManager.QueueManager.Instance.RemoveDownload(key);
            }

            private static void WaitUntil(Func<bool> condition)
            {
                var end = DateTime.Now.AddSeconds(60);
                while (!condition() && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
            }

            /// <summary>
            /// Once a dialog of this type is shown, as a modal dialog opened by the next step,
            /// hands it to the action.
            /// </summary>
            internal static void WhenShown<T>(Action<T> action) where T : Form
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (o, e) =>
                {
                    var dialog = Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (dialog == null || !dialog.Visible)
                        return;
                    timer.Stop();
                    action(dialog);
                };
                timer.Start();
            }

            private static Guid Download(DownloadPage page, Uri url)
            {
                var before = page.AllDownloads.ToArray();
                page.AddDownloads(new[] { new DownloadProperties { Url = url, NewName = Guid.NewGuid().ToString("N") } }, false);
                return page.AllDownloads.Except(before).Single();
            }

            private static bool Ended(Guid key)
            {
                var status = DownloadManager.QueueManager.Instance.QueryStatus(key);
                return status == DownloadStatus.Finished || status == DownloadStatus.Failed;
            }

            public string Notified(Main main)
            {
                var page = (DownloadPage)main.CurrentPage;
                Func<int> completed = () => Application.OpenForms.OfType<NotificationWindow>()
                    .Count(w => w.Type == DownloadManager.Configuration.Notifications.DownloadCompleted);
                using (var server = new TestServer(c => TestServer.SendFile(c, new byte[1000], false)))
                {
                    main.Hide();
                    Guid first = Download(page, server.Url("/one.bin"));
                    WaitUntil(() => Ended(first) && completed() > 0);
                    int whileHidden = completed();

                    main.Show();
                    Guid second = Download(page, server.Url("/two.bin"));
                    WaitUntil(() => Ended(second));
                    Thread.Sleep(500);
                    Application.DoEvents();
                    Remove(first, second);
                    return whileHidden + " " + completed();
                }
            }

            public string ActivePanels(Main main)
            {
                var page = (DownloadPage)main.CurrentPage;
                Func<int> panels = () => Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>())
                    .SelectMany(c => c.Controls.Cast<Control>()).OfType<DownloadUserControl>().Count();
                ActiveDownloadsManager.ShowWindow();
                using (var server = new TestServer(c => TestServer.SendFile(c, new byte[600000], false, 200000)))
                {
                    Guid key = Download(page, server.Url("/slow.bin"));
                    WaitUntil(() => panels() > 0 || Ended(key));
                    int running = panels();
                    // The panel is taken off on the window's thread only after the status has
                    // changed, so the wait covers both.
                    WaitUntil(() => Ended(key) && panels() == 0);
                    Remove(key);
                    return running + " " + panels();
                }
            }

            private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
            {
                foreach (Control child in control.Controls)
                {
                    yield return child;
                    foreach (Control grandChild in Descendants(child))
                        yield return grandChild;
                }
            }

            /// <summary>
            /// Clicks the tool bar button, then fills the host dialog it opens and accepts it.
            /// </summary>
            private static void EditHost(Main main, string button, string name, string description)
            {
                WhenShown<HostManager.Presentation.HostPropertiesDialog>(dialog =>
                {
                    var editors = Descendants(dialog).OfType<Configuration.ComponentModel.IEditor>().ToList();
                    if (name != null)
                        editors.First(ed => ed.RelatedProperty.Name == "HostName").Value = name;
                    editors.First(ed => ed.RelatedProperty.Name == "Description").Value = description;
                    ((Workspace.Forms.CredentialsEditor)editors.First(ed => ed.RelatedProperty.Name == "Credentials")).Credentials = new Core.Network.Credentials("ann", "pw");
                    Descendants(dialog).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                });
                main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Text == button).PerformClick();
            }

            public string Hosts(Main main)
            {
                var hosts = Configuration.Config.Query<Configuration.HostManagerOptions>().Hosts;
                bool first = hosts.Count == 0;
                if (first)
                {
                    Configuration.Config.Query<Workspace.Configuration.WorkspaceOptions>().PromptDialogs = Workspace.Configuration.PromptDialogs.None;
                    var page = main.ChangeCurrentPage(Page.HostManager);
                    EditHost(main, "Register", "*.example.com", "first");
                    EditHost(main, "Register", "other.org", "second");
                    page.DisplayControl.Rows[0].Selected = true;
                    EditHost(main, "Properties", null, "edited");
                    page.DisplayControl.ClearSelection();
                    page.DisplayControl.Rows[1].Selected = true;
                    main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Text == "Remove").PerformClick();
                }
                string result = string.Join(" ", hosts.Select(h => h.HostName + "/" + h.Description + "/" + h.Credentials.UserName));
                // The next start finds the download page and no host.
                if (!first)
                {
                    hosts.Clear();
                    main.ChangeCurrentPage(Page.DownloadManager);
                }
                return result;
            }

            private static string Listing(Main main, string button)
            {
                main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Name == button).PerformClick();
                WaitUntil(() => !FtpManager.FtpExplorer.Instance.IsWorking && main.CurrentPage.DisplayControl.Rows.Count > 0);
                return string.Join(",", main.CurrentPage.DisplayControl.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["FileName"].FormattedValue));
            }

            public string FtpBrowse(Main main)
            {
                var results = new System.Collections.Generic.List<string>();
                using (var server = new FtpServer())
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(server.Folder, "pub", "sub"));
                    server.AddFile("pub/a.bin", new byte[2048]);
                    server.AddFile("pub/sub/b.txt", new byte[10]);
                    var page = main.ChangeCurrentPage(Page.FtpExplorer);
                    var address = (ToolStripComboBox)main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Name == "addressCombo");

                    address.Text = server.Url("/pub/").ToString();
                    results.Add(Listing(main, "openButton"));

                    // Opening the folder is tried again until the listing that is still being
                    // shown has settled and the folder's own listing appears.
                    var grid = page.DisplayControl;
                    Func<string> names = () => string.Join(",", grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["FileName"].FormattedValue));
                    WaitUntil(() =>
                    {
                        if (!FtpManager.FtpExplorer.Instance.IsWorking && names() == "a.bin,sub")
                        {
                            grid.ClearSelection();
                            grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["FileName"].FormattedValue == "sub").Selected = true;
                            page.ContextMenu.Items.Cast<ToolStripItem>().First(i => i.Name == "openToolStripMenuItem").PerformClick();
                            Thread.Sleep(300);
                        }
                        return !FtpManager.FtpExplorer.Instance.IsWorking && names().Contains("b.txt");
                    });
                    results.Add(names());
                    results.Add(Listing(main, "backButton"));
                }
                using (var server = new FtpServer("ann", "secret"))
                {
                    var address = (ToolStripComboBox)main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Name == "addressCombo");
                    Func<string> refused = () =>
                    {
                        main.LogView.Rows.Clear();
                        main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Name == "openButton").PerformClick();
                        WaitUntil(() => !FtpManager.FtpExplorer.Instance.IsWorking && main.LogView.Rows.Cast<DataGridViewRow>().Any(r => ((string)r.Cells[3].Value ?? "").Contains("530")));
                        return main.LogView.Rows.Cast<DataGridViewRow>().Any(r => ((string)r.Cells[3].Value ?? "").Contains("530")) ? "refused" : "accepted";
                    };
                    address.Text = "ftp://127.0.0.1:" + server.Port + "/";
                    results.Add(refused());

                    // Log in... puts the login on this server's history entry, not the first one's.
                    WhenShown<FtpManager.Presentation.CredentialsDialog>(dialog =>
                    {
                        dialog.Credentials = new Core.Network.Credentials("ann", "secret");
                        Descendants(dialog).OfType<Button>().First(b => b.Name == "acceptButton").PerformClick();
                    });
                    main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Name == "credentialsButton").PerformClick();
                    results.Add(string.Join(",", Configuration.Config.Query<FtpManager.Configuration.ExplorerHistoryOptions>().History
                        .Select(h => h.Url.AbsolutePath + (h.Credentials == null ? "" : "=" + h.Credentials.UserName))));

                    address.Text = "ftp://bob:wrong@127.0.0.1:" + server.Port + "/";
                    results.Add(refused());
                }
                main.ChangeCurrentPage(Page.DownloadManager);
                return string.Join(" ", results);
            }

            /// <summary>
            /// Opens the options dialog as a page's "more columns" item does, and gives the page
            /// it shows first.
            /// </summary>
            private static string OptionsPageFor(Main main, string category)
            {
                string shown = null;
                WhenShown<Configuration.Presentation.ConfigurationDialog>(dialog =>
                {
                    shown = Descendants(dialog).OfType<Workspace.Forms.GroupListBox>().First().SelectedItem.ToString().Split('|')[0];
                    dialog.Close();
                });
                main.ShowOptionsDialog(category);
                return shown;
            }

            public string OptionsPages(Main main)
            {
                return OptionsPageFor(main, "Host Manager") + " " + OptionsPageFor(main, Startup.Resources.StringTable.GetString("FtpManagerOptions.ShortName"));
            }

            /// <summary>
            /// Shows the add dialog, gives what the action reads once it is shown, and cancels it.
            /// </summary>
            private static string InAddDialog(Main main, ConfigureDownloadDialog dialog, Func<ConfigureDownloadDialog, string> action)
            {
                string result = null;
                WhenShown<ConfigureDownloadDialog>(shown =>
                {
                    result = action(shown);
                    shown.Close();
                });
                using (dialog)
                    dialog.ShowDialog(main);
                return result;
            }

            private static GeneralPropertiesControl Shown(ConfigureDownloadDialog dialog)
            {
                return Descendants(dialog).OfType<GeneralPropertiesControl>().Single();
            }

            public string AddDialog(Main main)
            {
                return string.Join(" | ",
                    InAddDialog(main, new ConfigureDownloadDialog(false), dialog =>
                    {
                        Shown(dialog).Link = "http://host/a.zip\r\nhttp://host/b.zip";
                        return dialog.DownloadCount + " " + dialog.SingleLinkMode;
                    }),
                    InAddDialog(main, new ConfigureDownloadDialog(false), dialog =>
                    {
                        Shown(dialog).Link = "abc";
                        Shown(dialog).Link = "abc\r\n";
                        return dialog.DownloadCount + " " + Shown(dialog).Link;
                    }),
                    InAddDialog(main, new ConfigureDownloadDialog(new[] { new DownloadProperties { Url = new Uri("ftp://ftp:ftp@ftp.host.net/a.zip") } }),
                        dialog => Shown(dialog).Link));
            }

            public string Queue(Main main)
            {
                var page = (DownloadPage)main.CurrentPage;
                if (!page.AllDownloads.Any())
                {
                    page.AddDownloads(new[] { "kept", "moved" }.Select(name => new DownloadProperties { Url = new Uri("foo://host/" + name + ".zip") }).ToArray(), false);
                    page.DisplayControl.ClearSelection();
                    page.DisplayControl.Rows[1].Selected = true;
                    main.ToolBar.Items.Cast<ToolStripItem>().First(i => i.Text == "Move up").PerformClick();
                    main.SplitterDistance = 300;
                    main.LogView.Columns["Message"].Width = 321;
                    return "saved";
                }
                string result = string.Join(",", page.AllDownloads.Select(key => DownloadManager.QueueManager.Instance.QueryProperties(key).Url))
                    + " " + main.SplitterDistance + " " + main.LogView.Columns["Message"].Width;
                Remove(page.AllDownloads.ToArray());
                return result;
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
            Assert.Equal("True http://host/files/a.zip", InNewRun("HandedUrl"));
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
            Assert.Equal("foo://host/moved.zip,foo://host/kept.zip 300 321", InNewRun("Queue"));
        }

        [Fact]
        public void NavigationFiltersHideAndShowRows()
        {
            // All, paused only, music only, tagged only, and those not ended over a week ago.
            Assert.Equal("a.zip,b.zip,c.mp3 b.zip c.mp3 c.mp3 a.zip,c.mp3", InNewRun("Filters"));
        }

        [Fact]
        public void CompletedDownloadIsNotifiedOnlyWhileTheWindowIsHidden()
        {
            Assert.Equal("1 1", InNewRun("Notified"));
        }

        [Fact]
        public void RunningDownloadHasAPanelInTheActiveDownloadsWindow()
        {
            Assert.Equal("1 0", InNewRun("ActivePanels"));
        }

        [Fact]
        public void HostsRegisteredEditedAndRemovedOnThePageLoadBack()
        {
            Assert.Equal("*.example.com/edited/ann", InNewRun("Hosts"));
            Assert.Equal("*.example.com/edited/ann", InNewRun("Hosts"));
        }

        [Fact]
        public void FtpExplorerBrowsesFoldersAndReportsRefusedLogins()
        {
            Assert.Equal("a.bin,sub b.txt a.bin,sub refused /pub/,/=ann refused", InNewRun("FtpBrowse"));
        }

        [Fact]
        public void AddDialogListsPastedLinksKeepsAnInvalidLinkAndKeepsALoginInItsLink()
        {
            // Two pasted links show the list; a line break after an invalid link adds no empty
            // download; a login whose name is also in the host leaves the link as it is.
            Assert.Equal("2 False | 1 abc | ftp://ftp:ftp@ftp.host.net/a.zip", InNewRun("AddDialog"));
        }

        [Fact]
        public void PagesOpenTheOptionsAtTheirOwnGroup()
        {
            Assert.Equal("Hosts Explorer", InNewRun("OptionsPages"));
        }

        [Fact]
        public void GroupHeaderAtTheEndOfTheOptionsListSelectsTheItemAbove()
        {
            var box = new Workspace.Forms.GroupListBox();
            box.Items.AddRange(new object[] { ">Hosts", "Hosts|0", ">Explorer" });
            box.SelectedIndex = 2;
            Assert.Equal(1, box.SelectedIndex);
        }
    }
}
