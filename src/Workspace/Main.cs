using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.Configuration.Presentation;
using DWLManager.DownloadManager;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Presentation;
using DWLManager.FtpManager.Presentation;
using DWLManager.HostManager.Presentation;
using DWLManager.Logging;
using DWLManager.Startup;
using DWLManager.Startup.Resources;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.Configuration;
using DWLManager.Workspace.Forms;
using DWLManager.Workspace.State;

namespace DWLManager.Workspace
{
    /// <summary>
    /// The main window. It hosts the pages, merges the current page's menu and tool bar into its
    /// own, shows the page's log in the log pane and keeps the commands' states up to date.
    /// </summary>
    public sealed class Main : Form, IControl
    {
        private ToolStripContainer toolContainer;
        private MenuStrip mainMenu;
        private ToolStrip toolBar;
        private StatusStrip statusBar;
        private ToolStripStatusLabel statusLabel;
        private SplitContainer logSplitter;
        private SplitContainer leftSplitter;
        private Panel pageHost;
        private BufferedDataGridView logView;
        private ContextMenuStrip logMenu;
        private ContextMenuStrip columnsMenu;
        private NotifyIcon trayIcon;
        private Timer stateTimer;
        private NotificationManager notifications;
        private int addedCount;

        private IPage currentPage;

        /// <summary>
        /// The navigation pane shows for pages that have one, unless the user hid it.
        /// </summary>
        private bool navigationPaneWanted = true;

        /// <summary>
        /// Builds the window. It runs before any option group is registered, so it reads no
        /// settings and no strings: the "$Key" texts are translated in Initialize.
        /// </summary>
        public Main()
        {
            Pages = new Dictionary<Control, IPage>();
            InitializeComponent();
        }

        #region Layout

        private void InitializeComponent()
        {
            Text = Application.ProductName;
            Size = new Size(1040, 680);
            StartPosition = FormStartPosition.CenterScreen;

            mainMenu = new MenuStrip { Dock = DockStyle.None };
            mainMenu.Items.AddRange(new ToolStripItem[]
            {
                Menu("$MainForm.File", null, Command("$MainForm.Exit", null, (o, e) => Close())),
                Menu("$MainForm.Edit", null),
                Menu("$MainForm.View", null,
                    Command("$MainForm.StatusBar", "VisibleElements,StatusBar", (o, e) => StatusBarVisible = !StatusBarVisible),
                    Command("$MainForm.ToolBar", "VisibleElements,ToolBar", (o, e) => toolBar.Visible = !toolBar.Visible),
                    Command("$MainForm.NavigationPane", "VisibleElements,NavigationPane", (o, e) => NavigationPaneVisible = !NavigationPaneVisible),
                    Command("$MainForm.Log", "VisibleElements,Log", (o, e) => LogVisible = !LogVisible),
                    Command("$MainForm.ActiveDownloads", "VisibleElements,ActiveDownloads", (o, e) => ActiveDownloadsManager.ToggleWindow()),
                    new ToolStripSeparator(),
                    Command("$MainForm.DownloadManager", "VisibleElements,DownloadPage", (o, e) => ChangeCurrentPage(Page.DownloadManager)),
                    Command("$MainForm.FtpExplorer", "VisibleElements,FtpManagerPage", (o, e) => ChangeCurrentPage(Page.FtpExplorer)),
                    Command("$MainForm.HostManager", "VisibleElements,HostManagerPage", (o, e) => ChangeCurrentPage(Page.HostManager))),
                Menu("$MainForm.LogMenu", null, LogCommands()),
                Menu("$MainForm.Tools", null, Command("$MainForm.Options", null, (o, e) => ShowOptionsDialog(null))),
                Menu("$MainForm.Help", null, Command("$MainForm.About", null, (o, e) => ShowAboutDialog()))
            });

            toolBar = new ToolStrip { Dock = DockStyle.None, Stretch = true };
            toolBar.Items.Add(Command("$MainForm.Options", null, (o, e) => ShowOptionsDialog(null)));

            statusLabel = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            statusBar = new StatusStrip();
            statusBar.Items.Add(statusLabel);

            logMenu = new ContextMenuStrip();
            logMenu.Items.AddRange(LogCommands());
            columnsMenu = new ContextMenuStrip();

            logView = new BufferedDataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = SystemColors.Window,
                ContextMenuStrip = logMenu
            };
            logView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Number", HeaderText = "$Log.Number", Width = 50 });
            logView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Date", HeaderText = "$Log.Date", Width = 80 });
            logView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Time", HeaderText = "$Log.Time", Width = 80 });
            logView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Message", HeaderText = "$Log.Message", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });

            pageHost = new Panel { Dock = DockStyle.Fill };

            // Each splitter is given a size before its distance, so the distance applies to a
            // sensible whole; docking then keeps the fixed panel's size.
            leftSplitter = new SplitContainer { Size = new Size(900, 420), FixedPanel = FixedPanel.Panel1 };
            leftSplitter.SplitterDistance = 180;
            leftSplitter.Dock = DockStyle.Fill;
            leftSplitter.Panel1Collapsed = true;
            leftSplitter.Panel2.Controls.Add(pageHost);

            logSplitter = new SplitContainer { Size = new Size(900, 560), Orientation = Orientation.Horizontal };
            logSplitter.SplitterDistance = 420;
            logSplitter.Dock = DockStyle.Fill;
            logSplitter.Panel1.Controls.Add(leftSplitter);
            logSplitter.Panel2.Controls.Add(logView);

            toolContainer = new ToolStripContainer { Dock = DockStyle.Fill };
            toolContainer.ContentPanel.Controls.Add(logSplitter);
            // Mono's panel keeps the height of one row when the merged tool bar changes, so its
            // height is set by RefreshState.
            toolContainer.TopToolStripPanel.AutoSize = false;
            toolContainer.TopToolStripPanel.Controls.Add(mainMenu);
            toolContainer.TopToolStripPanel.Controls.Add(toolBar);

            Controls.Add(toolContainer);
            Controls.Add(statusBar);
            MainMenuStrip = mainMenu;

            trayIcon = new NotifyIcon { Icon = SystemIcons.Application, Text = Application.ProductName };
            trayIcon.DoubleClick += (o, e) => DisplayForm();

            stateTimer = new Timer { Interval = 300 };
            stateTimer.Tick += (o, e) => RefreshState();
        }

        private static ToolStripMenuItem Menu(string text, string tag, params ToolStripItem[] items)
        {
            var menu = new ToolStripMenuItem(text) { Tag = tag };
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private static ToolStripMenuItem Command(string text, string tag, EventHandler click)
        {
            var item = new ToolStripMenuItem(text) { Tag = tag };
            item.Click += click;
            return item;
        }

        /// <summary>
        /// The log commands act on the current page's log; the same set serves the Log menu and
        /// the log pane's context menu.
        /// </summary>
        private ToolStripItem[] LogCommands()
        {
            return new ToolStripItem[]
            {
                Command("$MainForm.LogCopy", "Log,HasCurrentAny", (o, e) => WithLog(log => log.Copy())),
                Command("$MainForm.LogCopyAll", "Log,HasAny", (o, e) => WithLog(log => log.CopyAll())),
                Command("$MainForm.LogClear", "Log,HasAny", (o, e) => WithLog(log => log.Clear())),
                Menu("$MainForm.LogSave", "Log,HasAny",
                    Command("$MainForm.LogSaveTab", "Log,HasAny", (o, e) => SaveLog(LogSaveType.Tab, "txt")),
                    Command("$MainForm.LogSaveCsv", "Log,HasAny", (o, e) => SaveLog(LogSaveType.Csv, "csv")),
                    Command("$MainForm.LogSaveHtml", "Log,HasAny", (o, e) => SaveLog(LogSaveType.Html, "html")))
            };
        }

        #endregion

        #region Start

        /// <summary>
        /// Finishes the window once the options are registered and its handle exists: strings,
        /// theme, the saved layout, the tray icon and the commands' states.
        /// </summary>
        public void Initialize()
        {
            LocalizationManager.Localize(this);
            ThemeManager.ApplyTheme(this);
            // The log pane starts a fifth of the window high; a saved layout replaces that.
            SplitterDistance = logSplitter.Height * 4 / 5;
            EnvironmentViewState.LoadState(this);

            if (Program.Environment != null && Program.Environment.StartupProperties.Minimize)
            {
                // With an icon the environment hides the window; without one it starts
                // minimized on the task bar.
                if (Config.Query<WorkspaceOptions>().MinimizedState == MinimizedState.HideIcon)
                    WindowState = FormWindowState.Minimized;
                else
                    trayIcon.Visible = true;
            }

            stateTimer.Start();

            // Subscribed after the saved queue is shown, so its downloads raise no notification.
            notifications = new NotificationManager(this);
            QueueManager queue = QueueManager.Instance;
            queue.DownloadAdded += (o, e) => NotifyAdded(e.Download);
            queue.DownloadCompleted += (o, e) => notifications.ShowNotification(Notifications.DownloadCompleted, e.Download.GetDisplayName());
            queue.DownloadFailed += (o, e) => notifications.ShowNotification(Notifications.DownloadFailed, e.Download.GetDisplayName());
        }

        /// <summary>
        /// Downloads added together, as from a list of links, are told of in one notification.
        /// </summary>
        private void NotifyAdded(DownloadProperties download)
        {
            if (addedCount++ == 0)
            {
                string name = download.GetDisplayName();
                BeginInvoke(new MethodInvoker(() =>
                {
                    int count = addedCount;
                    addedCount = 0;
                    notifications.ShowNotification(count == 1 ? Notifications.DownloadAdded : Notifications.ManyDownloadAdded, name);
                }));
            }
        }

        #endregion

        #region Pages

        /// <summary>
        /// Gets the loaded pages.
        /// </summary>
        public Dictionary<Control, IPage> Pages { get; private set; }

        /// <summary>
        /// Gets the page shown; null before the first page is loaded.
        /// </summary>
        public IPage CurrentPage
        {
            get { return currentPage; }
        }

        /// <summary>
        /// Gives the page of that kind, loading it when it is not yet. The first page loaded
        /// becomes the current one.
        /// </summary>
        public IPage LoadPage(Page type)
        {
            IPage page = Pages.Values.FirstOrDefault(p => p.PageType == type) ?? CreatePage(type);
            if (currentPage == null)
                ChangeCurrentPage(type);
            return page;
        }

        /// <summary>
        /// Shows the page of that kind, loading it first when needed, and gives it.
        /// </summary>
        public IPage ChangeCurrentPage(Page type)
        {
            IPage page = Pages.Values.FirstOrDefault(p => p.PageType == type) ?? CreatePage(type);
            if (page == currentPage)
                return page;

            if (currentPage != null)
            {
                if (currentPage.ActiveLog != null)
                    currentPage.ActiveLog.Active = false;
                ToolStripManager.RevertMerge(mainMenu, currentPage.MainMenu);
                ToolStripManager.RevertMerge(toolBar, currentPage.ToolBar);
                ((Control)currentPage).Visible = false;
            }

            currentPage = page;
            ToolStripManager.Merge(page.MainMenu, mainMenu);
            ToolStripManager.Merge(page.ToolBar, toolBar);
            ((Control)page).Visible = true;
            ShowNavigationPane();
            page.Open();
            RefreshState();
            return page;
        }

        private IPage CreatePage(Page type)
        {
            IPage page;
            switch (type)
            {
                case Page.DownloadManager:
                    page = new DownloadPage();
                    break;
                case Page.FtpExplorer:
                    page = new FtpManagerPage();
                    break;
                default:
                    page = new HostManagerPage();
                    break;
            }

            var control = (Control)page;
            control.Dock = DockStyle.Fill;
            control.Visible = false;
            pageHost.Controls.Add(control);
            // The merged menus live in the window, so the page keeps its own out of sight.
            page.MainMenu.Visible = page.ToolBar.Visible = false;
            page.Initialize(this, logView);
            EnvironmentViewState.LoadState(page);
            Pages.Add(control, page);
            return page;
        }

        private void ShowNavigationPane()
        {
            Control pane = currentPage != null ? currentPage.NavigationPane : null;
            leftSplitter.Panel1.Controls.Clear();
            if (pane != null)
            {
                pane.Dock = DockStyle.Fill;
                leftSplitter.Panel1.Controls.Add(pane);
            }
            leftSplitter.Panel1Collapsed = pane == null || !navigationPaneWanted;
        }

        #endregion

        #region Window

        /// <summary>
        /// Brings the window back from the tray, from being minimized or from a hidden start.
        /// </summary>
        public void DisplayForm()
        {
            Show();
            Opacity = 1;
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            trayIcon.Visible = false;
            Activate();
        }

        /// <summary>
        /// Minimizing goes to the tray unless the options ask for the task bar only.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (WindowState == FormWindowState.Minimized && stateTimer.Enabled &&
                Config.Query<WorkspaceOptions>().MinimizedState != MinimizedState.HideIcon)
            {
                Hide();
                trayIcon.Visible = true;
            }
        }

        /// <summary>
        /// Closes only when every page agrees; then stops and saves the queue, the layout and
        /// the settings.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel || Pages.Values.Any(p => !p.CanClose()))
            {
                e.Cancel = true;
                return;
            }

            stateTimer.Stop();
            QueueManager.Instance.StopQueue();
            QueueManager.Instance.Save();
            if (currentPage != null)
                EnvironmentViewState.SaveState(this);
            Config.Save();
            trayIcon.Visible = false;
        }

        /// <summary>
        /// The program's context does not know the window, so the window ends the message loop.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            trayIcon.Dispose();
            Application.ExitThread();
        }

        /// <summary>
        /// Opens the options dialog at the group whose category, or its name, matches; null or no
        /// match opens the first page.
        /// </summary>
        public void ShowOptionsDialog(string category)
        {
            var match = category == null ? null : Config.RegisteredOptions.Where(r => !r.Hidden).FirstOrDefault(r =>
                string.Equals(r.Category, category, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(StringTable.GetString(r.Category), category, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(StringTable.GetString(r.ShortName), category, StringComparison.OrdinalIgnoreCase));

            using (var dialog = new ConfigurationDialog())
            {
                dialog.DisplayCategory = match != null ? match.Category : null;
                dialog.ShowDialog(this);
            }
        }

        private void ShowAboutDialog()
        {
            using (var dialog = new AboutDialog())
                dialog.ShowDialog(this);
        }

        private void WithLog(Action<ILog> action)
        {
            if (currentPage != null && currentPage.ActiveLog != null)
                action(currentPage.ActiveLog);
        }

        private void SaveLog(LogSaveType type, string extension)
        {
            using (var dialog = new SaveFileDialog { DefaultExt = extension, Filter = "*." + extension + "|*." + extension })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    WithLog(log => log.Save(type, new FileInfo(dialog.FileName)));
        }

        /// <summary>
        /// Sets the commands' states for the current page and shows its status.
        /// </summary>
        private void RefreshState()
        {
            // The top strip panel holds the strips it shows.
            ToolStripPanel panel = toolContainer.TopToolStripPanel;
            int height = panel.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Bottom).DefaultIfEmpty(0).Max();
            if (Visible && panel.Height != height)
                panel.Height = height;

            State.CommandStateManager.Apply(currentPage, mainMenu, toolBar, logMenu,
                currentPage != null ? currentPage.ContextMenu : null,
                currentPage != null ? currentPage.ColumnsMenu : null);
            if (currentPage != null)
            {
                currentPage.ProcessState();
                statusLabel.Text = currentPage.CurrentStatus;
            }
        }

        #endregion

        #region Parts the layout and the commands read

        public ToolStripContainer ToolContainer
        {
            get { return toolContainer; }
        }

        public ToolStrip ToolBar
        {
            get { return toolBar; }
        }

        public MenuStrip MainMenu
        {
            get { return mainMenu; }
        }

        public new ContextMenuStrip ContextMenu
        {
            get { return logMenu; }
        }

        public ContextMenuStrip ColumnsMenu
        {
            get { return columnsMenu; }
        }

        /// <summary>
        /// Gets the log pane's grid, which every page's log writes to.
        /// </summary>
        public DataGridView LogView
        {
            get { return logView; }
        }

        /// <summary>
        /// Gets or sets the height of the page area above the log pane.
        /// </summary>
        public int SplitterDistance
        {
            get { return logSplitter.SplitterDistance; }
            set { logSplitter.SplitterDistance = value; }
        }

        /// <summary>
        /// Gets or sets the width of the navigation pane.
        /// </summary>
        public int LeftPaneSplitterDistance
        {
            get { return leftSplitter.SplitterDistance; }
            set { leftSplitter.SplitterDistance = value; }
        }

        public bool StatusBarVisible
        {
            get { return statusBar.Visible; }
            set { statusBar.Visible = value; }
        }

        public bool NavigationPaneVisible
        {
            get { return !leftSplitter.Panel1Collapsed; }
            set
            {
                navigationPaneWanted = value;
                ShowNavigationPane();
            }
        }

        public bool LogVisible
        {
            get { return !logSplitter.Panel2Collapsed; }
            set { logSplitter.Panel2Collapsed = !value; }
        }

        public int SelectedLogEntries
        {
            get { return logView.SelectedRows.Count; }
        }

        public int LogEntries
        {
            get { return logView.Rows.Count; }
        }

        #endregion
    }
}
