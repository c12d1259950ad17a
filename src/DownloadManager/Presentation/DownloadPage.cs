using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DWLManager.Configuration;
using DWLManager.Core.Network;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Logging;
using DWLManager.Logging.Configuration;
using DWLManager.Startup;
using DWLManager.Startup.Resources;
using DWLManager.Workspace;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.Forms;
using DWLManager.Workspace.State;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// The download manager page: the downloads of the queue, one grid row each, and the
    /// commands that add, start, pause, stop, remove and reorder them.
    /// </summary>
    /// <remarks>
    /// A row's Tag is the key of its download in the <see cref="QueueManager"/>, and the rows are
    /// kept in queue position order. Each download writes to a log of its own over the window's
    /// log grid; the grid shows the log of the one selected download.
    /// </remarks>
    public sealed class DownloadPage : UserControl, IPage, IControl
    {
        #region Fields

        private DataGridView _logControl;
        /// <summary>
        /// The log shown while no single download is selected; it stays empty.
        /// </summary>
        private GridLog _pageLog;
        /// <summary>
        /// The log now filling the log grid.
        /// </summary>
        private ILog _shownLog;
        private readonly Dictionary<Guid, GridLog> _logs = new Dictionary<Guid, GridLog>();
        private NavigationPane _navigationPane;

        private IContainer components;
        private ImageList imageList;
        private ImageList imageListSmall;
        private Timer autoSaveTimer;
        private MenuStrip downloadMenu;
        private ToolStrip toolStrip;
        private ContextMenuStrip contextMenu;
        private ContextMenuStrip columnsMenu;
        private BufferedDataGridView downloadGrid;
        private DataGridViewColumn urlColumn;
        private DataGridViewColumn statusColumn;
        private DataGridViewColumn sizeColumn;
        private DataGridViewColumn downloadedColumn;
        private DataGridViewColumn progressColumn;
        private DataGridViewColumn speedColumn;
        private DataGridViewColumn timeLeftColumn;
        private DataGridViewColumn connectionsColumn;

        #endregion

        #region Constructor

        public DownloadPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the controls it walks already exist.
            LocalizationManager.Localize(this);
            ThemeManager.ApplyTheme(this);
            this.Dock = DockStyle.Fill;
        }

        #endregion

        #region Page lifecycle

        public bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Follows a change of the auto-save interval and of the navigation pane's filters.
        /// </summary>
        public void ProcessState()
        {
            UpdateAutoSave();
            ApplyFilter();
        }

        /// <summary>
        /// Shows the rows whose download passes the filters of the navigation pane: its status,
        /// its file type, its tags and, for downloads that have ended, how many days ago. The
        /// pane's information strip tells when rows are hidden.
        /// </summary>
        internal void ApplyFilter()
        {
            var options = Config.Query<DownloadManagerDisplayOptions>();
            string[] tags = options.FilterTag == null ? null : options.FilterTag.Split(';', ',');
            bool hidden = false;

            foreach (DataGridViewRow row in downloadGrid.Rows)
            {
                IDownloadProcess found;
                if (!QueueManager.Instance.Queue.TryGetValue((Guid)row.Tag, out found))
                    continue;

                var process = (DownloadProcess)found;
                DownloadProperties properties = process.Properties;
                bool visible =
                    (options.FilterStatus == FilterStatus.Default || (int)process.Status == (int)options.FilterStatus) &&
                    (options.FilterFileType == FileType.All || process.FileType == options.FilterFileType) &&
                    (options.FilterTime == TimePeriod.All || properties.CompletedTime == DateTime.MinValue ||
                        properties.CompletedTime >= DateTime.Today.AddDays(1 - (int)options.FilterTime)) &&
                    (tags == null || (properties.GeneralOptions.DownloadTag ?? string.Empty).Split(';', ',').Intersect(tags).Any());

                if (row.Visible != visible)
                {
                    // A row that is current cannot be hidden.
                    if (!visible && downloadGrid.CurrentRow == row)
                        downloadGrid.CurrentCell = null;
                    row.Visible = visible;
                }
                hidden |= !visible;
            }

            if (_navigationPane != null)
                _navigationPane.InfoVisible = hidden;
        }

        /// <summary>
        /// Puts the active log back into the log grid, which another page may have filled.
        /// </summary>
        public void Open()
        {
            ShowActiveLog(true);

            if (_shownLog != null && Config.Query<LogOptions>().ScrollRule != LogScroll.Never)
                _shownLog.ScrollToEnd();
        }

        /// <summary>
        /// Opens the saved queue, adds a row for each of its downloads and starts the auto-save.
        /// </summary>
        public void Initialize(Main parent, DataGridView logControl)
        {
            _logControl = logControl;
            _pageLog = new GridLog(logControl);
            OpenQueue();
            UpdateAutoSave();
        }

        #endregion

        #region IPage Members

        public Page PageType
        {
            get { return Page.DownloadManager; }
        }

        #endregion

        #region Hosted controls

        public MenuStrip MainMenu
        {
            get { return downloadMenu; }
        }

        public ToolStrip ToolBar
        {
            get { return toolStrip; }
        }

        public new ContextMenuStrip ContextMenu
        {
            get { return contextMenu; }
        }

        public ContextMenuStrip ColumnsMenu
        {
            get { return columnsMenu; }
        }

        /// <summary>
        /// The log of the one selected download; with no or several downloads selected, the
        /// page's own empty log. Null before Initialize.
        /// </summary>
        public ILog ActiveLog
        {
            get
            {
                GridLog log;
                Guid key = SelectedDownload;
                if (key != Guid.Empty && _logs.TryGetValue(key, out log))
                    return log;
                return _pageLog;
            }
        }

        public DataGridView LogControl
        {
            get { return _logControl; }
            set { _logControl = value; }
        }

        public Control NavigationPane
        {
            get
            {
                if (_navigationPane == null)
                    _navigationPane = new NavigationPane(this);
                return _navigationPane;
            }
        }

        public DataGridView DisplayControl
        {
            get { return downloadGrid; }
        }

        /// <summary>
        /// The number of downloads and of those running.
        /// </summary>
        public string CurrentStatus
        {
            get
            {
                int running = AllDownloads.Count(key => QueueManager.Instance.QueryStatus(key) == DownloadStatus.Started);
                return StringTable.GetString("DownloadPage.Status", downloadGrid.Rows.Count, running);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The key of the selected download; Guid.Empty unless exactly one row is selected.
        /// </summary>
        public Guid SelectedDownload
        {
            get { return downloadGrid.SelectedRows.Count == 1 ? (Guid) downloadGrid.SelectedRows[0].Tag : Guid.Empty; }
        }

        /// <summary>
        /// The keys of the selected downloads, in queue order. Never null.
        /// </summary>
        public List<Guid> SelectedDownloads
        {
            get
            {
                return downloadGrid.SelectedRows.Cast<DataGridViewRow>()
                    .OrderBy(row => row.Index)
                    .Select(row => (Guid) row.Tag)
                    .ToList();
            }
        }

        /// <summary>
        /// The keys of all downloads, in queue order.
        /// </summary>
        public IEnumerable<Guid> AllDownloads
        {
            get { return downloadGrid.Rows.Cast<DataGridViewRow>().Select(row => (Guid) row.Tag).ToList(); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gives the image of a download status or a file type by its enum member name; null for
        /// an unknown name.
        /// </summary>
        public Image GetDownloadImage(string key)
        {
            return imageList.Images.ContainsKey(key) ? imageList.Images[key] : null;
        }

        /// <summary>
        /// Lets the user review the downloads and queues them on OK.
        /// </summary>
        /// <param name="downloads">The downloads to review.</param>
        public void ConfigureDownloads(IEnumerable<DownloadProperties> downloads)
        {
            ShowConfigureDialog(new ConfigureDownloadDialog(downloads));
        }

        /// <summary>
        /// Queues the downloads, each in a new row at the end of the grid.
        /// </summary>
        /// <param name="downloads">The downloads to queue.</param>
        /// <param name="scrollToEnd">Whether to scroll to the last row afterwards.</param>
        public void AddDownloads(IEnumerable<DownloadProperties> downloads, bool scrollToEnd)
        {
            foreach (DownloadProperties properties in downloads)
                QueueDownload(properties);

            if (scrollToEnd && downloadGrid.Rows.Count > 0 && downloadGrid.DisplayedRowCount(true) > 0)
                downloadGrid.FirstDisplayedScrollingRowIndex = downloadGrid.Rows.Count - 1;
        }

        /// <summary>
        /// Formats a time left as hours, minutes and seconds; TimeSpan.MaxValue and negative spans
        /// mean it is not known.
        /// </summary>
        internal static string FormatTimeLeft(TimeSpan span)
        {
            if (span < TimeSpan.Zero || span == TimeSpan.MaxValue)
                return StringTable.GetString("DownloadPage.Unknown");
            return span.Days > 0 ? span.ToString(@"d\.hh\:mm\:ss") : span.ToString(@"hh\:mm\:ss");
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Adds the row, then queues the download. The row must be in the grid first: the
        /// indicator reads its cells by column name, and the queue calls it at once.
        /// </summary>
        private Guid QueueDownload(DownloadProperties properties)
        {
            Guid key = Guid.NewGuid();
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(downloadGrid);
            row.Tag = key;

            ((DataGridViewIconCell<string>) row.Cells[urlColumn.Index]).TextCallBack = properties.GetDisplayName;
            // Int64.MaxValue is the indicator's mark of an unknown size.
            ((DataGridViewBaseCell<long>) row.Cells[sizeColumn.Index]).WarningValue = long.MaxValue;
            ((DataGridViewSpeedCell) row.Cells[speedColumn.Index]).SmallImage = imageListSmall.Images["nochange"];
            row.Cells[sizeColumn.Index].Value = 0L;
            row.Cells[downloadedColumn.Index].Value = 0L;
            row.Cells[progressColumn.Index].Value = 0;
            row.Cells[speedColumn.Index].Value = 0;
            row.Cells[timeLeftColumn.Index].Value = TimeSpan.Zero;
            row.Cells[connectionsColumn.Index].Value = 0;
            // The log is known before the row is added, since adding it may select it.
            GridLog log = new GridLog(_logControl);
            _logs.Add(key, log);
            downloadGrid.Rows.Add(row);
            QueueManager.Instance.QueueDowload<DownloadProcess>(key, properties,
                new ProgressIndicator(imageList, imageListSmall, row), new LogWrapper(log));
            return key;
        }

        /// <summary>
        /// Opens the queue file, or starts a new one at the same path when it cannot be read.
        /// Downloads that were running at exit come back as Started and are queued again.
        /// </summary>
        private void OpenQueue()
        {
            // A queue already open belongs to its rows; opening again would empty it.
            if (QueueManager.Instance.Definition != null)
                return;

            string path = Config.Query<QueueManagerOptions>().QueueDefinitionPath;
            QueueDefinition definition = QueueDefinition.OpenQueue(path) ?? QueueDefinition.CreateQueue(path);
            QueueManager.Instance.Definition = definition;

            List<Guid> interrupted = new List<Guid>();
            foreach (DownloadProperties properties in definition.Downloads.ToArray())
            {
                Guid key = QueueDownload(properties);
                if (properties.State.PreviousStatus == DownloadStatus.Started)
                    interrupted.Add(key);
            }

            foreach (Guid key in interrupted)
                QueueManager.Instance.StartDownload(key);
        }

        /// <summary>
        /// Sets the timer from QueueManagerOptions.AutoSaveInterval; Never turns it off.
        /// </summary>
        private void UpdateAutoSave()
        {
            int interval = (int) Config.Query<QueueManagerOptions>().AutoSaveInterval;
            if (interval <= 0)
            {
                autoSaveTimer.Enabled = false;
            }
            else if (!autoSaveTimer.Enabled || autoSaveTimer.Interval != interval)
            {
                autoSaveTimer.Interval = interval;
                autoSaveTimer.Enabled = true;
            }
        }

        private void autoSaveTimer_Tick(object sender, EventArgs e)
        {
            QueueManager.Instance.Save();
        }

        /// <summary>
        /// Fills the log grid with the active log when it is another one, or always when refill.
        /// </summary>
        private void ShowActiveLog(bool refill)
        {
            ILog log = ActiveLog;
            if (log == null || (log == _shownLog && !refill))
                return;

            if (_shownLog != null && _shownLog != log)
                _shownLog.Active = false;
            _shownLog = log;
            // Setting Active refills the grid with the log's entries.
            log.Active = true;
        }

        private bool IsCurrentPage
        {
            get
            {
                return Program.Environment != null && Program.Environment.MainForm != null
                    && ReferenceEquals(Program.Environment.MainForm.CurrentPage, this);
            }
        }

        private DataGridViewRow FindRow(Guid key)
        {
            return downloadGrid.Rows.Cast<DataGridViewRow>().FirstOrDefault(row => (Guid) row.Tag == key);
        }

        private void RemoveRow(Guid key)
        {
            GridLog log;
            if (_logs.TryGetValue(key, out log))
            {
                log.Active = false;
                _logs.Remove(key);
            }

            DataGridViewRow row = FindRow(key);
            if (row != null)
                downloadGrid.Rows.Remove(row);
        }

        /// <summary>
        /// Puts the rows in the order of the downloads' queue positions.
        /// </summary>
        private void SortRows()
        {
            downloadGrid.Sort(new PositionComparer(QueueManager.Instance.Query(p => true).ToDictionary(p => p.Key, p => p.Position)));
        }

        private void ShowConfigureDialog(ConfigureDownloadDialog dialog)
        {
            using (dialog)
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddDownloads(dialog.EnumerateDownloads().ToList(),
                        Config.Query<DownloadManagerDisplayOptions>().QueueScroll > DownloadQueueScroll.Never);
            }
        }

        /// <summary>
        /// Opens the dialog over the new download, prefilled from the clipboard.
        /// </summary>
        private void add_Click(object sender, EventArgs e)
        {
            ShowConfigureDialog(new ConfigureDownloadDialog());
        }

        /// <summary>
        /// Edits the selected download's properties in place. The dialog is given the download
        /// as it is, without the analysis that would reset its options, and a running download
        /// may not change its address, name, folder or credentials.
        /// </summary>
        private void properties_Click(object sender, EventArgs e)
        {
            Guid key = SelectedDownload;
            if (key == Guid.Empty)
                return;

            DownloadProperties properties = QueueManager.Instance.QueryProperties(key);
            using (ConfigureDownloadDialog dialog = new ConfigureDownloadDialog(false))
            {
                dialog.AddDownload(properties);
                dialog.LimitedMode = QueueManager.Instance.QueryStatus(key) == DownloadStatus.Started;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    QueueManager.Instance.ReplaceProperties(key, properties);
                    downloadGrid.Invalidate();
                }
            }
        }

        private void resume_Click(object sender, EventArgs e)
        {
            foreach (Guid key in SelectedDownloads)
                QueueManager.Instance.StartDownload(key);
        }

        private void pause_Click(object sender, EventArgs e)
        {
            foreach (Guid key in SelectedDownloads)
                QueueManager.Instance.PauseDownload(key);
        }

        private void stop_Click(object sender, EventArgs e)
        {
            foreach (Guid key in SelectedDownloads)
                QueueManager.Instance.StopDownload(key);
        }

        private void remove_Click(object sender, EventArgs e)
        {
            foreach (Guid key in SelectedDownloads)
            {
                QueueManager.Instance.RemoveDownload(key);
                RemoveRow(key);
            }
        }

        /// <summary>
        /// RemoveAllSuccessful removes as it is enumerated.
        /// </summary>
        private void removeCompleted_Click(object sender, EventArgs e)
        {
            foreach (Guid key in QueueManager.Instance.RemoveAllSuccessful())
                RemoveRow(key);
        }

        /// <summary>
        /// Moves each selected download one place up. A download blocked at the top, or by a
        /// selected one above it that is blocked, stays, so the selection keeps its order.
        /// </summary>
        private void moveUp_Click(object sender, EventArgs e)
        {
            Dictionary<Guid, int> positions = QueueManager.Instance.Query(p => true).ToDictionary(p => p.Key, p => p.Position);
            int blocked = 0;
            foreach (Guid key in SelectedDownloads.OrderBy(k => positions[k]))
            {
                if (positions[key] - 1 > blocked)
                    QueueManager.Instance.MoveUp(key);
                else
                    blocked = positions[key];
            }
            SortRows();
        }

        /// <summary>
        /// Moves each selected download one place down, the same way as moveUp_Click.
        /// </summary>
        private void moveDown_Click(object sender, EventArgs e)
        {
            Dictionary<Guid, int> positions = QueueManager.Instance.Query(p => true).ToDictionary(p => p.Key, p => p.Position);
            int blocked = positions.Count + 1;
            foreach (Guid key in SelectedDownloads.OrderByDescending(k => positions[k]))
            {
                if (positions[key] + 1 < blocked)
                    QueueManager.Instance.MoveDown(key);
                else
                    blocked = positions[key];
            }
            SortRows();
        }

        private void suspendQueue_Click(object sender, EventArgs e)
        {
            QueueManagerOptions options = Config.Query<QueueManagerOptions>();
            options.SuspendQueue = !options.SuspendQueue;
        }

        /// <summary>
        /// Puts the selected downloads' addresses on the clipboard, one a line.
        /// </summary>
        private void copyUrl_Click(object sender, EventArgs e)
        {
            StringBuilder urls = new StringBuilder();
            foreach (Guid key in SelectedDownloads)
            {
                Uri url = QueueManager.Instance.QueryProperties(key).Url;
                if (url != null)
                    urls.Append(url.ToString()).Append("\r\n");
            }

            if (urls.Length > 0)
                Clipboard.SetText(urls.ToString());
        }

        private void downloadGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (IsCurrentPage)
                ShowActiveLog(false);
        }

        private void downloadGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                properties_Click(sender, e);
        }

        private void downloadGrid_EnterPressed(object sender, EventArgs e)
        {
            properties_Click(sender, e);
        }

        /// <summary>
        /// A right-click on a row outside the selection selects that row alone, so the context
        /// menu acts on it.
        /// </summary>
        private void downloadGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && !downloadGrid.Rows[e.RowIndex].Selected)
            {
                downloadGrid.ClearSelection();
                downloadGrid.Rows[e.RowIndex].Selected = true;
            }
        }

        private void columnsMenu_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripMenuItem item in columnsMenu.Items.OfType<ToolStripMenuItem>())
                item.Checked = downloadGrid.Columns[item.Name].Visible;
        }

        private void columnItem_Click(object sender, EventArgs e)
        {
            DataGridViewColumn column = downloadGrid.Columns[((ToolStripItem) sender).Name];
            column.Visible = !column.Visible;
        }

        /// <summary>
        /// Adds the page's commands to a menu or, as buttons, to the tool bar. The Tags name the
        /// DownloadManagerState conditions that enable them.
        /// </summary>
        private void AddCommands(ToolStripItemCollection items, bool toolBar, bool shortcuts)
        {
            items.Add(CreateCommand(toolBar, "$DownloadPage.Add", null, shortcuts ? Keys.Control | Keys.N : Keys.None, this.add_Click));
            items.Add(new ToolStripSeparator());
            items.Add(CreateCommand(toolBar, "$DownloadPage.Resume", "DownloadManager,CanResume", Keys.None, this.resume_Click));
            items.Add(CreateCommand(toolBar, "$DownloadPage.Pause", "DownloadManager,CanPause", Keys.None, this.pause_Click));
            items.Add(CreateCommand(toolBar, "$DownloadPage.Stop", "DownloadManager,CanStop", Keys.None, this.stop_Click));
            items.Add(new ToolStripSeparator());
            items.Add(CreateCommand(toolBar, "$DownloadPage.Remove", "DownloadManager,HasCurrentAny", shortcuts ? Keys.Delete : Keys.None, this.remove_Click));
            items.Add(CreateCommand(toolBar, "$DownloadPage.RemoveCompleted", null, Keys.None, this.removeCompleted_Click));
            items.Add(new ToolStripSeparator());
            items.Add(CreateCommand(toolBar, "$DownloadPage.MoveUp", "DownloadManager,HasCurrentAny", shortcuts ? Keys.Control | Keys.Up : Keys.None, this.moveUp_Click));
            items.Add(CreateCommand(toolBar, "$DownloadPage.MoveDown", "DownloadManager,HasCurrentAny", shortcuts ? Keys.Control | Keys.Down : Keys.None, this.moveDown_Click));
            items.Add(new ToolStripSeparator());
            items.Add(CreateCommand(toolBar, "$DownloadPage.SuspendQueue", "DownloadManager,IsQueueSuspended", Keys.None, this.suspendQueue_Click));
            items.Add(new ToolStripSeparator());
            items.Add(CreateCommand(toolBar, "$DownloadPage.Properties", "DownloadManager,HasCurrentOnlyOne", shortcuts ? Keys.Alt | Keys.Return : Keys.None, this.properties_Click));
            items.Add(CreateCommand(toolBar, "$DownloadPage.FindLinks", null, Keys.None, this.findLinks_Click));
        }

        private void findLinks_Click(object sender, EventArgs e)
        {
            using (var dialog = new UrlSpiderDialog())
                dialog.ShowDialog(this);
        }

        private static ToolStripItem CreateCommand(bool toolBar, string text, string tag, Keys shortcut, EventHandler click)
        {
            ToolStripItem item = toolBar
                ? (ToolStripItem) new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.Text }
                : new ToolStripMenuItem { ShortcutKeys = shortcut };
            item.Text = text;
            item.Tag = tag;
            item.Click += click;
            return item;
        }

        /// <summary>
        /// Orders rows by the queue positions of their downloads.
        /// </summary>
        private sealed class PositionComparer : IComparer
        {
            private readonly Dictionary<Guid, int> positions;

            public PositionComparer(Dictionary<Guid, int> positions)
            {
                this.positions = positions;
            }

            public int Compare(object x, object y)
            {
                return Position((DataGridViewRow) x).CompareTo(Position((DataGridViewRow) y));
            }

            private int Position(DataGridViewRow row)
            {
                int position;
                return positions.TryGetValue((Guid) row.Tag, out position) ? position : int.MaxValue;
            }
        }

        /// <summary>
        /// Shows a byte count as a size, such as "1.5 MB"; the unknown-size mark as unknown.
        /// </summary>
        private sealed class SizeCell : DataGridViewSimpleCell<long>
        {
            protected override string FormatValue(object value)
            {
                long bytes = Convert.ToInt64(value);
                return bytes == long.MaxValue ? StringTable.GetString("DownloadPage.Unknown") : new DataSize(bytes).ToString();
            }
        }

        /// <summary>
        /// Shows the time left as hours, minutes and seconds.
        /// </summary>
        private sealed class TimeLeftCell : DataGridViewSimpleCell<TimeSpan>
        {
            protected override string FormatValue(object value)
            {
                return value is TimeSpan ? FormatTimeLeft((TimeSpan) value) : string.Empty;
            }
        }

        #endregion

        #region Component code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.imageList = new ImageList(this.components);
            this.imageListSmall = new ImageList(this.components);
            this.autoSaveTimer = new Timer(this.components);
            this.downloadMenu = new MenuStrip();
            this.toolStrip = new ToolStrip();
            this.contextMenu = new ContextMenuStrip(this.components);
            this.columnsMenu = new ContextMenuStrip(this.components);
            this.downloadGrid = new BufferedDataGridView();
            this.urlColumn = new DataGridViewColumn(new DataGridViewIconCell<string>());
            this.statusColumn = new DataGridViewColumn(new DataGridViewSimpleCell<string>());
            this.sizeColumn = new DataGridViewColumn(new SizeCell());
            this.downloadedColumn = new DataGridViewColumn(new SizeCell());
            this.progressColumn = new DataGridViewColumn(new DataGridViewProgressBarCell());
            this.speedColumn = new DataGridViewColumn(new DataGridViewSpeedCell());
            this.timeLeftColumn = new DataGridViewColumn(new TimeLeftCell());
            this.connectionsColumn = new DataGridViewColumn(new DataGridViewSimpleCell<int>());
            this.downloadMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.columnsMenu.SuspendLayout();
            ((ISupportInitialize) (this.downloadGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList: status images by DownloadStatus name, file type images by FileType
            // name; blank placeholders until the real art is drawn.
            // 
            this.imageList.ColorDepth = ColorDepth.Depth32Bit;
            this.imageList.ImageSize = new Size(16, 16);
            foreach (string name in Enum.GetNames(typeof(DownloadStatus)).Concat(Enum.GetNames(typeof(FileType))))
                this.imageList.Images.Add(name, new Bitmap(16, 16));
            // 
            // imageListSmall: priority and speed trend marks.
            // 
            this.imageListSmall.ColorDepth = ColorDepth.Depth32Bit;
            this.imageListSmall.ImageSize = new Size(16, 16);
            foreach (string name in new[] { "low", "normal", "high", "increase", "decrease", "nochange" })
                this.imageListSmall.Images.Add(name, new Bitmap(16, 16));
            // 
            // autoSaveTimer
            // 
            this.autoSaveTimer.Tick += new EventHandler(this.autoSaveTimer_Tick);
            // 
            // downloadMenu
            // 
            ToolStripMenuItem editMenuItem = new ToolStripMenuItem
            {
                MergeAction = MergeAction.Replace,
                MergeIndex = 1,
                Name = "editMenuItem",
                Text = "$MainForm.Edit"
            };
            editMenuItem.DropDownItems.Add(CreateCommand(false, "$DownloadPage.CopyUrl", "DownloadManager,HasCurrentAny", Keys.Control | Keys.C, this.copyUrl_Click));
            ToolStripMenuItem downloadsMenuItem = new ToolStripMenuItem
            {
                MergeAction = MergeAction.Insert,
                MergeIndex = 3,
                Name = "downloadsMenuItem",
                Text = "$DownloadPage.Menu"
            };
            AddCommands(downloadsMenuItem.DropDownItems, false, true);
            this.downloadMenu.Items.AddRange(new ToolStripItem[] { editMenuItem, downloadsMenuItem });
            this.downloadMenu.Location = new Point(0, 0);
            this.downloadMenu.Name = "downloadMenu";
            this.downloadMenu.RenderMode = ToolStripRenderMode.System;
            this.downloadMenu.TabIndex = 1;
            this.downloadMenu.Visible = false;
            // 
            // toolStrip
            // 
            AddCommands(this.toolStrip.Items, true, false);
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.System;
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Visible = false;
            // 
            // contextMenu
            // 
            AddCommands(this.contextMenu.Items, false, false);
            this.contextMenu.Items.Add(new ToolStripSeparator());
            this.contextMenu.Items.Add(CreateCommand(false, "$DownloadPage.CopyUrl", "DownloadManager,HasCurrentAny", Keys.None, this.copyUrl_Click));
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = ToolStripRenderMode.System;
            // 
            // downloadGrid
            // 
            this.downloadGrid.AllowUserToAddRows = false;
            this.downloadGrid.AllowUserToDeleteRows = false;
            this.downloadGrid.AllowUserToOrderColumns = true;
            this.downloadGrid.AllowUserToResizeRows = false;
            this.downloadGrid.BackgroundColor = SystemColors.Window;
            this.downloadGrid.BorderStyle = BorderStyle.Fixed3D;
            this.downloadGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.downloadGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.downloadGrid.Columns.AddRange(new DataGridViewColumn[]
                                                   {
                                                       this.urlColumn,
                                                       this.statusColumn,
                                                       this.sizeColumn,
                                                       this.downloadedColumn,
                                                       this.progressColumn,
                                                       this.speedColumn,
                                                       this.timeLeftColumn,
                                                       this.connectionsColumn
                                                   });
            this.downloadGrid.ContextMenuStrip = this.contextMenu;
            this.downloadGrid.Dock = DockStyle.Fill;
            this.downloadGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.downloadGrid.MultiSelect = true;
            this.downloadGrid.Name = "downloadGrid";
            this.downloadGrid.ReadOnly = true;
            this.downloadGrid.RowHeadersVisible = false;
            this.downloadGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.downloadGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.downloadGrid.ShowCellErrors = false;
            this.downloadGrid.ShowCellToolTips = false;
            this.downloadGrid.ShowEditingIcon = false;
            this.downloadGrid.ShowRowErrors = false;
            this.downloadGrid.TabIndex = 3;
            this.downloadGrid.SelectionChanged += new EventHandler(this.downloadGrid_SelectionChanged);
            this.downloadGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.downloadGrid_CellDoubleClick);
            this.downloadGrid.CellMouseDown += new DataGridViewCellMouseEventHandler(this.downloadGrid_CellMouseDown);
            this.downloadGrid.EnterPressed += new EventHandler(this.downloadGrid_EnterPressed);
            // 
            // columns: the names are the ones ProgressIndicator writes the cells by.
            // 
            this.urlColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.urlColumn.HeaderText = "$DownloadPage.ColumnName";
            this.urlColumn.MinimumWidth = 100;
            this.urlColumn.Name = "Url";
            this.statusColumn.HeaderText = "$DownloadPage.ColumnStatus";
            this.statusColumn.Name = "Status";
            this.statusColumn.Width = 90;
            this.sizeColumn.HeaderText = "$DownloadPage.ColumnSize";
            this.sizeColumn.Name = "SizeBox";
            this.sizeColumn.Width = 80;
            this.downloadedColumn.HeaderText = "$DownloadPage.ColumnDownloaded";
            this.downloadedColumn.Name = "Downloaded";
            this.downloadedColumn.Width = 80;
            this.progressColumn.HeaderText = "$DownloadPage.ColumnProgress";
            this.progressColumn.Name = "Progress";
            this.progressColumn.Width = 120;
            this.speedColumn.HeaderText = "$DownloadPage.ColumnSpeed";
            this.speedColumn.Name = "Speed";
            this.speedColumn.Width = 90;
            this.timeLeftColumn.HeaderText = "$DownloadPage.ColumnTimeLeft";
            this.timeLeftColumn.Name = "TimeLeft";
            this.timeLeftColumn.Width = 80;
            this.connectionsColumn.HeaderText = "$DownloadPage.ColumnConnections";
            this.connectionsColumn.Name = "Connections";
            this.connectionsColumn.Width = 80;
            // 
            // columnsMenu: shows or hides each column but the name, which is always shown.
            // The rows keep the queue order, so no column sorts them.
            // 
            foreach (DataGridViewColumn column in this.downloadGrid.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.HeaderCell.ContextMenuStrip = this.columnsMenu;
                if (column != this.urlColumn)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem { Name = column.Name, Text = column.HeaderText };
                    item.Click += new EventHandler(this.columnItem_Click);
                    this.columnsMenu.Items.Add(item);
                }
            }
            this.columnsMenu.Name = "columnsMenu";
            this.columnsMenu.RenderMode = ToolStripRenderMode.System;
            this.columnsMenu.Opening += new CancelEventHandler(this.columnsMenu_Opening);
            // 
            // DownloadPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.downloadGrid);
            this.Controls.Add(this.downloadMenu);
            this.Controls.Add(this.toolStrip);
            this.Name = "DownloadPage";
            this.Size = new Size(1010, 587);
            this.downloadMenu.ResumeLayout(false);
            this.downloadMenu.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.columnsMenu.ResumeLayout(false);
            ((ISupportInitialize) (this.downloadGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
