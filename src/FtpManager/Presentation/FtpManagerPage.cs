/*
 * A WinForms page for browsing an FTP server and sending its files to the download page. An ftp
 * address from the combo box, plus the current credentials, goes to the shared
 * FtpExplorer.Instance, which fills ftpGrid with rows whose Tag holds a FileNode, or null for the
 * row that leads up a level. Grid actions, menus and toolbar buttons all go through
 * PerformNodeAction, ListDirectory or AddDownloads. Credentials come from user info in the
 * address, from a matching configured host, from a history entry or from the credentials dialog.
 * Visited addresses are kept in ExplorerHistoryOptions.History, which the combo box mirrors item
 * for item and in the same order. The host must call Initialize, which supplies the log grid,
 * before Open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;
using DWLManager.Core.Runtime;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.DownloadManager.Presentation;
using DWLManager.FtpManager.Configuration;
using DWLManager.HostManager.Configuration;
using DWLManager.Logging;
using DWLManager.Logging.Configuration;
using DWLManager.Startup.Resources;
using DWLManager.Workspace;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.Forms;
using DWLManager.Workspace.State;

namespace DWLManager.FtpManager.Presentation
{
    public class FtpManagerPage : UserControl, IPage, IControl
    {
        #region Fields

        /// <summary>
        /// Created lazily by Open over _logControl and reused on later opens; null until the page
        /// is first opened.
        /// </summary>
        private ILog _activeLog;
        private DataGridView _logControl;
        /// <summary>
        /// Credentials sent with every listing, refresh and download; assign through
        /// CurrentCredentials so the button image follows.
        /// </summary>
        private Credentials _currentCredentials;

        private IContainer components;
        private ContextMenuStrip contextMenu;
        private MenuStrip ftpMenu;
        private ToolStripMenuItem managerFTPToolStripMenuItem;
        private ToolStrip toolStrip;
        private ToolStripLabel addressLabel;
        /// <summary>
        /// Its Items mirror ExplorerHistoryOptions.History index for index, which AddHistory relies
        /// on when it drops index 0 from both.
        /// </summary>
        private ToolStripComboBox addressCombo;
        private ToolStripSeparator panelSeparator;
        private ToolStripButton credentialsButton;
        private ToolStripButton openButton;
        /// <summary>
        /// Rows carry a FileNode in Tag; a null Tag marks the row that moves to the parent folder.
        /// </summary>
        private BufferedDataGridView ftpGrid;
        private ImageList imageList;
        private ToolStripButton progressImage;
        private ToolStripSeparator panelSeparator2;
        private ToolStripMenuItem downloadFileToolStripMenuItem;
        private ToolStripLabel errorLabel;
        private ToolStripButton refreshButton;
        private ToolStripButton backButton;
        private ToolStripButton stopButton;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem openFTPToolStripMenuItem;
        private ToolStripMenuItem moveLevelupToolStripMenuItem;
        private ToolStripMenuItem stopConnectingToolStripMenuItem;
        private ToolStripMenuItem refreshCurrentFolderToolStripMenuItem;
        private ToolStripMenuItem setupcredentialsToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem copyDownloadURLToolStripMenuItem;
        private ToolStripMenuItem copyallDownloadsURLsToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem refreshContextButton;
        /// <summary>
        /// Starts with only toolStripMenuItem10; columnsMenu_Opening uses that single item to
        /// detect the first opening.
        /// </summary>
        private ContextMenuStrip columnsMenu;
        private ToolStripSeparator toolStripMenuItem10;
        private DataGridViewTextBoxColumn FileName;
        private DataGridViewTextBoxColumn Type;
        private DataGridViewTextBoxColumn FileSize;
        private DataGridViewTextBoxColumn ChangeDate;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem contextCopyFileAll;
        private ToolStripMenuItem contextCopyFile;
        private ToolStripSeparator toolStripMenuItem5;
        /// <summary>
        /// Holds the keyed state images: errorstate, nocred, hascred, normalstate and go.
        /// </summary>
        private ImageList imageList1;
        #endregion

        #region Constructor

        public FtpManagerPage()
        {
            InitializeComponent();
            // The column menu ends with an item that opens the options of this page.
            var more = new ToolStripMenuItem().Initialize("ExplorerPage.MoreColumns", null, columnsMoreItem_Click);
            // Designer wiring subscribes columnsMenu_Opening first, so on each opening it runs
            // before this lambda, and the count it tests has not yet grown by this item.
            columnsMenu.Opening += (o, e) => columnsMenu.Items.Add(more);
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
        /// Applies the column options, which the column menu and the options dialog change.
        /// </summary>
        public void ProcessState()
        {
            // Each ExplorerColumns value other than None must match a grid column Name (FileName,
            // Type, FileSize, ChangeDate); a column is shown when its flag is set in the saved
            // mask.
            FtpManagerOptions config = Config.Query<FtpManagerOptions>();
            foreach (ExplorerColumns column in Enum.GetValues(typeof(ExplorerColumns)))
                if (column != ExplorerColumns.None)
                    ftpGrid.Columns[column.ToString()].Visible = (config.ExplorerColumns & column) == column;
            ftpGrid.AllowUserToResizeColumns = config.AllowResizeColumns;
            ftpGrid.AllowUserToOrderColumns = config.AllowRegroupColumns;
        }

        public void Open()
        {
            // Reopening only reactivates the existing log, keeping its entries.
            if (_activeLog != null)
                _activeLog.Active = true;

            if (_activeLog == null)
            {
                // Needs _logControl, which Initialize or the LogControl setter supplies first.
                _activeLog = new GridLog(_logControl);
                _activeLog.Active = true;
            }

            // Scrolls on open for every rule except Never.
            if (Config.Query<LogOptions>().ScrollRule != LogScroll.Never)
                _activeLog.ScrollToEnd();
        }

        public void Initialize(Main parent, DataGridView logControl)
        {
            _logControl = logControl;
            errorLabel.Image = imageList1.Images["normalstate"];
            openButton.Image = imageList1.Images["go"];
            // Fills the address list from saved history before the first use.
            RefreshHistory();
        }
        #endregion

        #region IPage Members

        public Page PageType
        {
            get { return Page.FtpExplorer; }
        }
        #endregion

        #region Hosted controls

        public MenuStrip MainMenu
        {
            get { return ftpMenu; }
        }

        public ContextMenuStrip ContextMenu
        {
            get { return contextMenu; }
        }

        public ContextMenuStrip ColumnsMenu
        {
            get { return columnsMenu; }
        }

        public ILog ActiveLog
        {
            get { return _activeLog; }
        }

        public DataGridView LogControl
        {
            get { return _logControl; }
            set { _logControl = value; }
        }

        public Control NavigationPane
        {
            get { return null; }
        }

        public DataGridView DisplayControl
        {
            get { return ftpGrid; }
        }

        public FileNode SelectedFile
        {
            // Null when zero or several rows are selected, and also when the one selected row is
            // the parent row.
            get { return ftpGrid.SelectedRows.Count == 1 ? (FileNode) ftpGrid.SelectedRows[0].Tag : null; }
        }

        public ToolStrip ToolBar
        {
            get { return toolStrip; }
        }

        public List<FileNode> SelectedFiles
        {
            get
            {
                List<FileNode> nodes = new List<FileNode>();
                if (ftpGrid.SelectedRows.Count > 0)
                {
                    // Rows with a null Tag (the parent row) are skipped, so the list can be empty
                    // even with rows selected.
                    foreach (DataGridViewRow row in ftpGrid.SelectedRows)
                        if (row.Tag != null)
                            nodes.Add((FileNode) row.Tag);
                }
                return nodes;
            }
        }

        public string CurrentStatus
        {
            get
            {
                string status = String.Empty;
                if (FtpExplorer.Instance.IsWorking)
                    status = StringTable.GetString("Explorer.ConnectingTo", FtpExplorer.Instance.Properties.Uri.ToString());
                // Reading this property also shows or hides the progress button, so polling the
                // status keeps it in step with the explorer.
                progressImage.Visible = FtpExplorer.Instance.IsWorking;
                return status;
            }
        }
        #endregion

        #region Public properties

        public Credentials CurrentCredentials
        {
            get { return _currentCredentials; }
            // Swaps the credentials button image between nocred and hascred to show whether
            // credentials are set.
            private set { _currentCredentials = value; credentialsButton.Image = (_currentCredentials == null ? imageList1.Images["nocred"] : imageList1.Images["hascred"]); }
        }
        #endregion

        #region Implementation

        private void credentialsButton_Click(object sender, EventArgs e)
        {
            Uri uri;

            CredentialsDialog dialog = new CredentialsDialog();
            bool strip = false;

            if (Uri.TryCreate(addressCombo.Text, UriKind.Absolute, out uri) && !String.IsNullOrEmpty(uri.UserInfo))
            {
                string userInfo = uri.UserInfo;
                string[] creds = userInfo.Split(new[] {':'}, StringSplitOptions.RemoveEmptyEntries);
                dialog.Credentials = new Credentials(creds[0], creds.Length > 1 ? creds[1] : string.Empty);
                strip = true;
            }
            else if (CurrentCredentials != null)
                dialog.Credentials = CurrentCredentials;

            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                CurrentCredentials = dialog.Credentials;
                // Uses the address text while it still carries user info, so the history entry is
                // matched before the info is stripped below.
                UpdateHistory(addressCombo.Text, dialog.Credentials);
            }

            if (strip)
                addressCombo.Text = uri.ToString().Replace(uri.UserInfo + "@", string.Empty);
        }

        private string StripCredentials(string uri, Credentials cred)
        {
            if (uri != null && cred != null)
                return uri.Replace(cred.UserName + ":", string.Empty).Replace(cred.Password + "@", string.Empty);
            return uri;
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            // Null for anything that is not an absolute ftp address, in which case nothing is
            // opened or recorded.
            Uri uri = GetUri();

            if (uri == null)
                return;

            DirectoryProperties properties = new DirectoryProperties {Uri = uri, Credentials = _currentCredentials};
            // Clears the explorer's previous properties so this open starts a fresh listing rather
            // than continuing the earlier location.
            FtpExplorer.Instance.Properties = null;
            ListDirectory(properties);

            // The stored user name is "Domain\User" when a domain is set and plain "User"
            // otherwise; both fields are empty when there are no credentials.
            HistoryItem item = new HistoryItem(uri, _currentCredentials == null ? string.Empty : (!string.IsNullOrEmpty(_currentCredentials.Domain) ? (_currentCredentials.Domain + "\\" + _currentCredentials.UserName) : _currentCredentials.UserName), _currentCredentials == null ? string.Empty : _currentCredentials.Password);
            AddHistory(item);
        }

        private void AddHistory(HistoryItem item)
        {
            ExplorerHistoryOptions config = Config.Query<ExplorerHistoryOptions>();

            bool add = false;
            // All always records; OnlyDifferentLinks records only when no equal item exists. Any
            // other rule leaves add false unless the domain rule below sets it.
            if (config.HistorySaveRule == HistorySaveRule.All || (config.HistorySaveRule == HistorySaveRule.OnlyDifferentLinks && !config.History.Contains(item)))
                add = true;

            // OnlyDifferentDomains records only when no saved entry has the same host, compared
            // case-insensitively, so a second folder on a known host is not added.
            if (config.HistorySaveRule == HistorySaveRule.OnlyDifferentDomains)
            {
                string host = item.Url.Host;
                add = true;
                foreach (HistoryItem hi in config.History)
                    if (String.Compare(hi.Url.Host, host, true) == 0)
                        add = false;
            }

            if (add)
            {
                config.History.Add(item);
                addressCombo.Items.Add(item);
            }

            // At most one oldest entry is dropped per call: with HistorySize 10 and 11 entries,
            // index 0 goes from both config and combo, keeping them aligned.
            if (Config.Query<ExplorerHistoryOptions>().History.Count > (int) Config.Query<ExplorerHistoryOptions>().HistorySize)
            {
                Config.Query<ExplorerHistoryOptions>().History.RemoveAt(0);
                addressCombo.Items.RemoveAt(0);
            }
        }

        private void UpdateHistory(string uri, Credentials cred)
        {
            // Without credentials there is nothing to store.
            if (cred == null)
                return;
            string plainUri = StripCredentials(uri, cred);
            HistoryItem item = Config.Query<ExplorerHistoryOptions>().History.FirstOrDefault(hi => (String.Compare(StripCredentials(hi.Url.OriginalString, hi.Credentials), plainUri, true) == 0));

            if (item != null)
            {
                item.Credentials = cred;
                if (item.Url != null && !String.IsNullOrEmpty(item.Url.UserInfo))
                {
                    item.Url = !String.IsNullOrEmpty(cred.Domain) ? new Uri(item.Url.OriginalString.Replace(item.Url.UserInfo + "@", String.Empty)) : new Uri(item.Url.OriginalString.Replace(item.Url.UserInfo, cred.UserName + ":" + cred.Password));
                }
            }
        }

        public void RefreshHistory()
        {
            // Rebuilds the list in config order, restoring the index alignment AddHistory depends
            // on.
            addressCombo.Items.Clear();
            foreach (HistoryItem hi in Config.Query<ExplorerHistoryOptions>().History)
                addressCombo.Items.Add(hi);
        }

        public Uri GetUri()
        {
            Uri uri;

            if (!Uri.TryCreate(addressCombo.Text, UriKind.Absolute, out uri) || String.Compare(uri.Scheme, "ftp", true) != 0)
                return null;

            return uri;
        }

        private void ListDirectory(DirectoryProperties properties)
        {
            // Null properties mean move up a level: the explorer lists the parent and its address
            // is shown.
            if (properties != null)
            {
                FtpExplorer.Instance.ListDirectory(properties, _activeLog, new Explorer(errorLabel, ftpGrid, imageList, imageList1, contextMenu));
                // Writing the text raises addressCombo_TextChanged, which reapplies credentials
                // for the new address.
                addressCombo.Text = properties.Uri.ToString();
            }
            else
                addressCombo.Text = FtpExplorer.Instance.ListParentDirectory().ToString();
        }

        private void addressCombo_TextChanged(object sender, EventArgs e)
        {
            Uri uri;

            if (Uri.TryCreate(addressCombo.Text, UriKind.Absolute, out uri) && !String.IsNullOrEmpty(uri.UserInfo))
            {
                string userInfo = uri.UserInfo;
                string[] creds = userInfo.Split(':');
                CurrentCredentials = new Credentials(creds[0], creds.Length > 1 ? creds[1] : string.Empty);
            }

            if (uri != null)
            {
                // A configured host matching the lowercased host name overrides credentials taken
                // from user info.
                Host host = Config.Query<HostManagerOptions>().Hosts.FirstOrDefault(he => he.Slike(uri.Host.ToLower()));
                if (host != null)
                    CurrentCredentials = host.Credentials;
            }

            // Saves the credentials now in effect onto the matching history entry, if any.
            UpdateHistory(addressCombo.Text, CurrentCredentials);
        }

        private void ftpGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            PerformNodeAction();
        }

        private void PerformNodeAction()
        {
            if (ftpGrid.SelectedRows.Count == 1)
            {
                // A null FileNode stands for the parent row, so one click path both opens folders
                // and moves up.
                FileNode file = ftpGrid.SelectedRows[0].Tag as FileNode;

                if (file == null || file.IsDirectory)
                {
                    ListDirectory(file != null ? new DirectoryProperties {Uri = file.FileUri, Credentials = _currentCredentials} : null);
                }
                else if (file != null && !file.IsDirectory)
                {
                    // AddDownloads works from SelectedFiles, here the single selected file.
                    AddDownloads();
                }
            }
            else if (ftpGrid.SelectedRows.Count > 1)
            {
                // With several rows selected, directories among them are skipped, and a selection
                // of only folders queues nothing.
                AddDownloads();
            }
        }

        private void downloadFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddDownloads();
        }

        private void AddDownloads()
        {
            List<DownloadProperties> downloads = new List<DownloadProperties>();

            foreach (FileNode curFile in SelectedFiles)
            {
                if (!curFile.IsDirectory)
                    downloads.Add(new DownloadProperties {Url = curFile.FileUri, Credentials = _currentCredentials});
            }

            ConfigureDownloadDialog cfgDwlDialog = new ConfigureDownloadDialog(downloads);
            // The dialog is shown only when at least one file was collected, yet is disposed on
            // every path below.
            if (downloads.Count > 0 && cfgDwlDialog.ShowDialog(this) == DialogResult.OK)
            {
                // AlwaysNewWindow loads an additional download page; any other setting switches
                // the current page to the download manager.
                DownloadPage downloadPage = Config.Query<FtpManagerOptions>().DownloadAction == FtpDownloadAction.AlwaysNewWindow ? (DownloadPage) ((Main) ParentForm).LoadPage(Page.DownloadManager) : (DownloadPage) ((Main) ParentForm).ChangeCurrentPage(Page.DownloadManager);
                // Scrolls the queue to the new items for any QueueScroll setting above Never.
                downloadPage.AddDownloads(cfgDwlDialog.EnumerateDownloads(), Config.Query<DownloadManagerDisplayOptions>().QueueScroll > DownloadQueueScroll.Never);
            }
            cfgDwlDialog.Dispose();
        }

        private void progressImage_Click(object sender, EventArgs e)
        {
            // Shared by the progress button, the stop button and the stop menu item.
            FtpExplorer.Instance.Abort();
        }

        private void addressCombo_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the address box acts as the open button.
            if (e.KeyCode == Keys.Return)
                openButton_Click(this, EventArgs.Empty);
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            ListDirectory(null);
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            // Pushes credentials changed since the listing into the explorer so the refresh uses
            // them.
            if (_currentCredentials != null)
                FtpExplorer.Instance.Properties.Credentials = _currentCredentials;
            FtpExplorer.Instance.Refresh();
        }

        #endregion

        private void copyDownloadURLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder hrefs = new StringBuilder();
            // Rows with a null Tag are skipped; each URL is followed by CRLF, so two files give
            // two lines with a trailing line break.
            foreach (DataGridViewRow row in ftpGrid.SelectedRows)
            {
                if (row.Tag != null)
                {
                    hrefs.Append(((FileNode) row.Tag).FileUri.ToString());
                    hrefs.Append("\r\n");
                }
            }
            Clipboard.SetText(hrefs.ToString());
        }

        private void copyallDownloadsURLsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder hrefs = new StringBuilder();
            // Walks every row in the grid, not just the selection.
            foreach (DataGridViewRow row in ftpGrid.Rows)
            {
                if (row.Tag != null)
                {
                    hrefs.Append(((FileNode) row.Tag).FileUri.ToString());
                    hrefs.Append("\r\n");
                }
            }
            Clipboard.SetText(hrefs.ToString());
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PerformNodeAction();
        }

        private void ftpGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Marks the right-clicked row as selected so the context menu acts on it; header
            // clicks (row index -1) are ignored.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
                ftpGrid.Rows[e.RowIndex].Selected = true;
        }

        private void contextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The default item's label follows what PerformNodeAction would do: several rows
            // download, the parent row moves up, a folder opens, a file downloads, and no
            // selection gets the DefaultNo text.
            if (ftpGrid.SelectedRows.Count > 1)
                openToolStripMenuItem.Text = StringTable.GetString("ExplorerPage.DefaultDownload");
            else if (ftpGrid.SelectedRows.Count == 1 && ftpGrid.SelectedRows[0].Tag == null)
                openToolStripMenuItem.Text = StringTable.GetString("ExplorerPage.DefaultParent");
            else if (ftpGrid.SelectedRows.Count == 1 && ftpGrid.SelectedRows[0].Tag != null && ((FileNode) ftpGrid.SelectedRows[0].Tag).IsDirectory)
                openToolStripMenuItem.Text = StringTable.GetString("ExplorerPage.DefaultOpen");
            else if (ftpGrid.SelectedRows.Count == 1 && ftpGrid.SelectedRows[0].Tag != null && !((FileNode) ftpGrid.SelectedRows[0].Tag).IsDirectory)
                openToolStripMenuItem.Text = StringTable.GetString("ExplorerPage.DefaultDownloadFile");
            else
                openToolStripMenuItem.Text = StringTable.GetString("ExplorerPage.DefaultNo");
        }

        private void addressCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            HistoryItem item = (HistoryItem) addressCombo.SelectedItem;
            // Picking a history entry applies its stored credentials; a null selection clears
            // them.
            CurrentCredentials = (item == null ? null : item.Credentials);
        }

        private void ftpGrid_EnterPressed(object sender, EventArgs e)
        {
            // Enter in the grid runs the same action as the default context item.
            openToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Opens the options dialog at the FTP manager section, whose settings ProcessState
        /// applies.
        /// </summary>
        private void columnsMoreItem_Click(object sender, EventArgs e)
        {
            ((Main) ParentForm).ShowOptionsDialog(StringTable.GetString("FtpManagerOptions.ShortName"));
        }

        private void columnsMenu_Opening(object sender, CancelEventArgs e)
        {
            FtpManagerOptions config = Config.Query<FtpManagerOptions>();

            // Items are built only while the menu still holds just its separator, so they are
            // created once. Column items go before the separator; the resize and regroup items go
            // after it, and the more item is appended after this handler.
            if (columnsMenu.Items.Count == 1)
            {
                foreach (var item in EnumExtension.GetDisplayNames(config.ExplorerColumns))
                    columnsMenu.Items.Insert(columnsMenu.Items.Count - 1, new ToolStripMenuItem().Initialize(item.Name, item.Value, delegate(object o, EventArgs evt)
                                                                                                                                    {
                                                                                                                                        // The check mark shows the state at opening: a
                                                                                                                                        // checked item removes its flag with XOR and an
                                                                                                                                        // unchecked one adds it with OR, so with
                                                                                                                                        // FileName|Type set, clicking Type leaves FileName.
                                                                                                                                        if (((ToolStripMenuItem) o).Checked)
                                                                                                                                            config.ExplorerColumns = config.ExplorerColumns ^ (ExplorerColumns) ((ToolStripMenuItem) o).Tag;
                                                                                                                                        else
                                                                                                                                            config.ExplorerColumns = config.ExplorerColumns | (ExplorerColumns) ((ToolStripMenuItem) o).Tag;
                                                                                                                                    }));

                // These two items keep a Func<bool> in Tag, which the loop below uses to tell them
                // from column items that hold an ExplorerColumns value.
                columnsMenu.Items.Insert(columnsMenu.Items.Count, new ToolStripMenuItem().Initialize("FtpManagerOptions.AllowResizeColumns", (Func<bool>) (() => config.AllowResizeColumns), delegate(object o, EventArgs ev)
                                                                                                                                                                                               {
                                                                                                                                                                                                   config.AllowResizeColumns = !config.AllowResizeColumns;
                                                                                                                                                                                               }));
                columnsMenu.Items.Insert(columnsMenu.Items.Count, new ToolStripMenuItem().Initialize("FtpManagerOptions.AllowRegroupColumns", (Func<bool>) (() => config.AllowRegroupColumns), delegate(object o, EventArgs ev)
                                                                                                                                                                                               {
                                                                                                                                                                                                   config.AllowRegroupColumns = !config.AllowRegroupColumns;
                                                                                                                                                                                               }));
            }

            // Refreshes every check mark on each opening from the current config; items with a
            // null Tag, the separator and the more item, are left alone.
            foreach (ToolStripItem item in columnsMenu.Items)
            {
                if (item.Tag is Func<bool>)
                    ((ToolStripMenuItem) item).Checked = ((Func<bool>) item.Tag)();
                else if (item.Tag != null)
                {
                    ExplorerColumns value = (ExplorerColumns) item.Tag;
                    ((ToolStripMenuItem) item).Checked = ((config.ExplorerColumns & value) == value);
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container, which owns the menus and image lists created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, menus and grid columns; the grid column names must match
        /// ExplorerColumns members for ProcessState, and the image keys set here are those the page
        /// looks up by name.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FtpManagerPage));
            this.contextMenu = new ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.contextCopyFile = new ToolStripMenuItem();
            this.contextCopyFileAll = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripSeparator();
            this.refreshContextButton = new ToolStripMenuItem();
            this.ftpMenu = new MenuStrip();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.copyDownloadURLToolStripMenuItem = new ToolStripMenuItem();
            this.copyallDownloadsURLsToolStripMenuItem = new ToolStripMenuItem();
            this.managerFTPToolStripMenuItem = new ToolStripMenuItem();
            this.downloadFileToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.openFTPToolStripMenuItem = new ToolStripMenuItem();
            this.moveLevelupToolStripMenuItem = new ToolStripMenuItem();
            this.stopConnectingToolStripMenuItem = new ToolStripMenuItem();
            this.refreshCurrentFolderToolStripMenuItem = new ToolStripMenuItem();
            this.setupcredentialsToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip = new ToolStrip();
            this.errorLabel = new ToolStripLabel();
            this.addressLabel = new ToolStripLabel();
            this.addressCombo = new ToolStripComboBox();
            this.openButton = new ToolStripButton();
            this.panelSeparator2 = new ToolStripSeparator();
            this.backButton = new ToolStripButton();
            this.stopButton = new ToolStripButton();
            this.refreshButton = new ToolStripButton();
            this.panelSeparator = new ToolStripSeparator();
            this.credentialsButton = new ToolStripButton();
            this.progressImage = new ToolStripButton();
            this.imageList = new ImageList(this.components);
            this.columnsMenu = new ContextMenuStrip(this.components);
            this.toolStripMenuItem10 = new ToolStripSeparator();
            this.ftpGrid = new BufferedDataGridView();
            this.FileName = new DataGridViewTextBoxColumn();
            this.Type = new DataGridViewTextBoxColumn();
            this.FileSize = new DataGridViewTextBoxColumn();
            this.ChangeDate = new DataGridViewTextBoxColumn();
            this.imageList1 = new ImageList(this.components);
            this.contextMenu.SuspendLayout();
            this.ftpMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.columnsMenu.SuspendLayout();
            ((ISupportInitialize) (this.ftpGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ToolStripItem[]
                                                {
                                                    this.openToolStripMenuItem,
                                                    this.toolStripMenuItem4,
                                                    this.contextCopyFile,
                                                    this.contextCopyFileAll,
                                                    this.toolStripMenuItem5,
                                                    this.refreshContextButton
                                                });
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = ToolStripRenderMode.System;
            this.contextMenu.Size = new Size(286, 104);
            this.contextMenu.Opening += new CancelEventHandler(this.contextMenu_Opening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(285, 22);
            this.openToolStripMenuItem.Tag = "FtpManager,HasCurrentAny";
            this.openToolStripMenuItem.Text = "[Open]";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new Size(282, 6);
            // 
            // contextCopyFile
            // 
            this.contextCopyFile.Image = ((Image) (resources.GetObject("contextCopyFile.Image")));
            this.contextCopyFile.Name = "contextCopyFile";
            this.contextCopyFile.ShortcutKeys = Keys.Control | Keys.C;
            this.contextCopyFile.Size = new Size(285, 22);
            this.contextCopyFile.Tag = "FtpManager,HasCurrentAny";
            this.contextCopyFile.Text = "$ExplorerPage.CopyFile";
            this.contextCopyFile.Click += new EventHandler(this.copyDownloadURLToolStripMenuItem_Click);
            // 
            // contextCopyFileAll
            // 
            this.contextCopyFileAll.Image = ((Image) (resources.GetObject("contextCopyFileAll.Image")));
            this.contextCopyFileAll.Name = "contextCopyFileAll";
            this.contextCopyFileAll.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
            this.contextCopyFileAll.Size = new Size(285, 22);
            this.contextCopyFileAll.Tag = "FtpManager,HasAny";
            this.contextCopyFileAll.Text = "$ExplorerPage.CopyFileAll";
            this.contextCopyFileAll.Click += new EventHandler(this.copyallDownloadsURLsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new Size(282, 6);
            // 
            // refreshContextButton
            // 
            this.refreshContextButton.Image = ((Image) (resources.GetObject("refreshContextButton.Image")));
            this.refreshContextButton.Name = "refreshContextButton";
            this.refreshContextButton.ShortcutKeys = Keys.F5;
            this.refreshContextButton.Size = new Size(285, 22);
            this.refreshContextButton.Tag = "FtpManager,HasAny";
            this.refreshContextButton.Text = "$ExplorerPage.Refresh";
            this.refreshContextButton.Click += new EventHandler(this.refreshButton_Click);
            // 
            // ftpMenu
            // 
            this.ftpMenu.Items.AddRange(new ToolStripItem[]
                                            {
                                                this.editToolStripMenuItem,
                                                this.managerFTPToolStripMenuItem
                                            });
            this.ftpMenu.Location = new Point(0, 0);
            this.ftpMenu.Name = "ftpMenu";
            this.ftpMenu.RenderMode = ToolStripRenderMode.System;
            this.ftpMenu.Size = new Size(1010, 24);
            this.ftpMenu.TabIndex = 1;
            this.ftpMenu.Text = "menuStrip1";
            this.ftpMenu.Visible = false;
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
                                                                  {
                                                                      this.copyDownloadURLToolStripMenuItem,
                                                                      this.copyallDownloadsURLsToolStripMenuItem
                                                                  });
            this.editToolStripMenuItem.MergeAction = MergeAction.Replace;
            this.editToolStripMenuItem.MergeIndex = 1;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(103, 20);
            this.editToolStripMenuItem.Text = "$MainForm.Edit";
            // 
            // copyDownloadURLToolStripMenuItem
            // 
            this.copyDownloadURLToolStripMenuItem.Image = ((Image) (resources.GetObject("copyDownloadURLToolStripMenuItem.Image")));
            this.copyDownloadURLToolStripMenuItem.Name = "copyDownloadURLToolStripMenuItem";
            this.copyDownloadURLToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.C;
            this.copyDownloadURLToolStripMenuItem.Size = new Size(285, 22);
            this.copyDownloadURLToolStripMenuItem.Tag = "FtpManager,HasCurrentAny";
            this.copyDownloadURLToolStripMenuItem.Text = "$ExplorerPage.CopyFile";
            this.copyDownloadURLToolStripMenuItem.Click += new EventHandler(this.copyDownloadURLToolStripMenuItem_Click);
            // 
            // copyallDownloadsURLsToolStripMenuItem
            // 
            this.copyallDownloadsURLsToolStripMenuItem.Image = ((Image) (resources.GetObject("copyallDownloadsURLsToolStripMenuItem.Image")));
            this.copyallDownloadsURLsToolStripMenuItem.Name = "copyallDownloadsURLsToolStripMenuItem";
            this.copyallDownloadsURLsToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
            this.copyallDownloadsURLsToolStripMenuItem.Size = new Size(285, 22);
            this.copyallDownloadsURLsToolStripMenuItem.Tag = "FtpManager,HasAny";
            this.copyallDownloadsURLsToolStripMenuItem.Text = "$ExplorerPage.CopyFileAll";
            this.copyallDownloadsURLsToolStripMenuItem.Click += new EventHandler(this.copyallDownloadsURLsToolStripMenuItem_Click);
            // 
            // managerFTPToolStripMenuItem
            // 
            this.managerFTPToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
                                                                        {
                                                                            this.downloadFileToolStripMenuItem,
                                                                            this.toolStripMenuItem1,
                                                                            this.openFTPToolStripMenuItem,
                                                                            this.moveLevelupToolStripMenuItem,
                                                                            this.stopConnectingToolStripMenuItem,
                                                                            this.refreshCurrentFolderToolStripMenuItem,
                                                                            this.setupcredentialsToolStripMenuItem
                                                                        });
            this.managerFTPToolStripMenuItem.MergeAction = MergeAction.Insert;
            this.managerFTPToolStripMenuItem.MergeIndex = 3;
            this.managerFTPToolStripMenuItem.Name = "managerFTPToolStripMenuItem";
            this.managerFTPToolStripMenuItem.Size = new Size(138, 20);
            this.managerFTPToolStripMenuItem.Text = "$ExplorerPage.Explorer";
            // 
            // downloadFileToolStripMenuItem
            // 
            this.downloadFileToolStripMenuItem.Image = ((Image) (resources.GetObject("downloadFileToolStripMenuItem.Image")));
            this.downloadFileToolStripMenuItem.Name = "downloadFileToolStripMenuItem";
            this.downloadFileToolStripMenuItem.Size = new Size(284, 22);
            this.downloadFileToolStripMenuItem.Tag = "FtpManager,HasCurrentAny";
            this.downloadFileToolStripMenuItem.Text = "$ExplorerPage.Download";
            this.downloadFileToolStripMenuItem.Click += new EventHandler(this.downloadFileToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(281, 6);
            // 
            // openFTPToolStripMenuItem
            // 
            this.openFTPToolStripMenuItem.Image = ((Image) (resources.GetObject("openFTPToolStripMenuItem.Image")));
            this.openFTPToolStripMenuItem.Name = "openFTPToolStripMenuItem";
            this.openFTPToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            this.openFTPToolStripMenuItem.Size = new Size(284, 22);
            this.openFTPToolStripMenuItem.Tag = "FtpManager,HasUri";
            this.openFTPToolStripMenuItem.Text = "$ExplorerPage.Open";
            this.openFTPToolStripMenuItem.Click += new EventHandler(this.openButton_Click);
            // 
            // moveLevelupToolStripMenuItem
            // 
            this.moveLevelupToolStripMenuItem.Image = ((Image) (resources.GetObject("moveLevelupToolStripMenuItem.Image")));
            this.moveLevelupToolStripMenuItem.Name = "moveLevelupToolStripMenuItem";
            this.moveLevelupToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Up;
            this.moveLevelupToolStripMenuItem.Size = new Size(284, 22);
            this.moveLevelupToolStripMenuItem.Tag = "FtpManager,HasParent";
            this.moveLevelupToolStripMenuItem.Text = "$ExplorerPage.Parent";
            this.moveLevelupToolStripMenuItem.Click += new EventHandler(this.backButton_Click);
            // 
            // stopConnectingToolStripMenuItem
            // 
            this.stopConnectingToolStripMenuItem.Image = ((Image) (resources.GetObject("stopConnectingToolStripMenuItem.Image")));
            this.stopConnectingToolStripMenuItem.Name = "stopConnectingToolStripMenuItem";
            this.stopConnectingToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.stopConnectingToolStripMenuItem.Size = new Size(284, 22);
            this.stopConnectingToolStripMenuItem.Tag = "FtpManager,CanStop";
            this.stopConnectingToolStripMenuItem.Text = "$ExplorerPage.Stop";
            this.stopConnectingToolStripMenuItem.Click += new EventHandler(this.progressImage_Click);
            // 
            // refreshCurrentFolderToolStripMenuItem
            // 
            this.refreshCurrentFolderToolStripMenuItem.Image = ((Image) (resources.GetObject("refreshCurrentFolderToolStripMenuItem.Image")));
            this.refreshCurrentFolderToolStripMenuItem.Name = "refreshCurrentFolderToolStripMenuItem";
            this.refreshCurrentFolderToolStripMenuItem.ShortcutKeys = Keys.F5;
            this.refreshCurrentFolderToolStripMenuItem.Size = new Size(284, 22);
            this.refreshCurrentFolderToolStripMenuItem.Tag = "FtpManager,HasAny";
            this.refreshCurrentFolderToolStripMenuItem.Text = "$ExplorerPage.Refresh";
            this.refreshCurrentFolderToolStripMenuItem.Click += new EventHandler(this.refreshButton_Click);
            // 
            // setupcredentialsToolStripMenuItem
            // 
            this.setupcredentialsToolStripMenuItem.Image = ((Image) (resources.GetObject("setupcredentialsToolStripMenuItem.Image")));
            this.setupcredentialsToolStripMenuItem.Name = "setupcredentialsToolStripMenuItem";
            this.setupcredentialsToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.C;
            this.setupcredentialsToolStripMenuItem.Size = new Size(284, 22);
            this.setupcredentialsToolStripMenuItem.Text = "$ExplorerPage.Credentials";
            this.setupcredentialsToolStripMenuItem.Click += new EventHandler(this.credentialsButton_Click);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new Size(24, 24);
            this.toolStrip.Items.AddRange(new ToolStripItem[]
                                              {
                                                  this.errorLabel,
                                                  this.addressLabel,
                                                  this.addressCombo,
                                                  this.openButton,
                                                  this.panelSeparator2,
                                                  this.backButton,
                                                  this.stopButton,
                                                  this.refreshButton,
                                                  this.panelSeparator,
                                                  this.credentialsButton,
                                                  this.progressImage
                                              });
            this.toolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.System;
            this.toolStrip.Size = new Size(1010, 31);
            this.toolStrip.Stretch = true;
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip";
            this.toolStrip.Visible = false;
            // 
            // errorLabel
            // 
            this.errorLabel.AutoToolTip = true;
            this.errorLabel.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.errorLabel.Image = ((Image) (resources.GetObject("errorLabel.Image")));
            this.errorLabel.ImageTransparentColor = Color.Magenta;
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Padding = new Padding(10, 0, 0, 0);
            this.errorLabel.Size = new Size(34, 28);
            // 
            // addressLabel
            // 
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Overflow = ToolStripItemOverflow.Never;
            this.addressLabel.Size = new Size(162, 28);
            this.addressLabel.Text = "$ExplorerPage.ButtonAddress";
            // 
            // addressCombo
            // 
            this.addressCombo.AutoSize = false;
            this.addressCombo.FlatStyle = FlatStyle.System;
            this.addressCombo.Name = "addressCombo";
            this.addressCombo.Size = new Size(500, 23);
            this.addressCombo.SelectedIndexChanged += new EventHandler(this.addressCombo_SelectedIndexChanged);
            this.addressCombo.KeyDown += new KeyEventHandler(this.addressCombo_KeyDown);
            this.addressCombo.TextChanged += new EventHandler(this.addressCombo_TextChanged);
            // 
            // openButton
            // 
            this.openButton.AutoToolTip = false;
            this.openButton.Image = ((Image) (resources.GetObject("openButton.Image")));
            this.openButton.ImageTransparentColor = Color.Magenta;
            this.openButton.Name = "openButton";
            this.openButton.Size = new Size(177, 28);
            this.openButton.Tag = "FtpManager,HasUri,NotWorking";
            this.openButton.Text = "$ExplorerPage.ButtonOpen";
            this.openButton.Click += new EventHandler(this.openButton_Click);
            // 
            // panelSeparator2
            // 
            this.panelSeparator2.Name = "panelSeparator2";
            this.panelSeparator2.Overflow = ToolStripItemOverflow.Never;
            this.panelSeparator2.Size = new Size(6, 31);
            // 
            // backButton
            // 
            this.backButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.backButton.Image = ((Image) (resources.GetObject("backButton.Image")));
            this.backButton.ImageTransparentColor = Color.Magenta;
            this.backButton.Name = "backButton";
            this.backButton.Size = new Size(28, 28);
            this.backButton.Tag = "FtpManager,HasParent,NotWorking";
            this.backButton.Text = "$ExplorerPage.Parent";
            this.backButton.Click += new EventHandler(this.backButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.stopButton.Image = ((Image) (resources.GetObject("stopButton.Image")));
            this.stopButton.ImageTransparentColor = Color.Magenta;
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new Size(28, 28);
            this.stopButton.Tag = "FtpManager,CanStop";
            this.stopButton.Text = "$ExplorerPage.Stop";
            this.stopButton.Click += new EventHandler(this.progressImage_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.refreshButton.Image = ((Image) (resources.GetObject("refreshButton.Image")));
            this.refreshButton.ImageTransparentColor = Color.Magenta;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new Size(28, 28);
            this.refreshButton.Tag = "FtpManager,HasAny,NotWorking";
            this.refreshButton.Text = "$ExplorerPage.Refresh";
            this.refreshButton.Click += new EventHandler(this.refreshButton_Click);
            // 
            // panelSeparator
            // 
            this.panelSeparator.Name = "panelSeparator";
            this.panelSeparator.Size = new Size(6, 31);
            // 
            // credentialsButton
            // 
            this.credentialsButton.AutoToolTip = false;
            this.credentialsButton.Font = new Font("Tahoma", 8.25F);
            this.credentialsButton.Image = ((Image) (resources.GetObject("credentialsButton.Image")));
            this.credentialsButton.ImageTransparentColor = Color.Magenta;
            this.credentialsButton.Name = "credentialsButton";
            this.credentialsButton.Size = new Size(195, 28);
            this.credentialsButton.Text = "$ExplorerPage.ButtonCredentials";
            this.credentialsButton.Click += new EventHandler(this.credentialsButton_Click);
            // 
            // progressImage
            // 
            this.progressImage.Alignment = ToolStripItemAlignment.Right;
            this.progressImage.AutoToolTip = false;
            this.progressImage.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.progressImage.Image = ((Image) (resources.GetObject("progressImage.Image")));
            this.progressImage.ImageTransparentColor = Color.Magenta;
            this.progressImage.Name = "progressImage";
            this.progressImage.Overflow = ToolStripItemOverflow.Never;
            this.progressImage.Size = new Size(28, 28);
            this.progressImage.Click += new EventHandler(this.progressImage_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer) (resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Magenta;
            this.imageList.Images.SetKeyName(0, "file");
            this.imageList.Images.SetKeyName(1, "folder");
            // 
            // columnsMenu
            // 
            this.columnsMenu.Items.AddRange(new ToolStripItem[]
                                                {
                                                    this.toolStripMenuItem10
                                                });
            this.columnsMenu.Name = "columnsMenu";
            this.columnsMenu.Size = new Size(61, 10);
            this.columnsMenu.Opening += new CancelEventHandler(this.columnsMenu_Opening);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new Size(57, 6);
            // 
            // ftpGrid
            // 
            this.ftpGrid.AllowUserToAddRows = false;
            this.ftpGrid.AllowUserToDeleteRows = false;
            this.ftpGrid.AllowUserToOrderColumns = true;
            this.ftpGrid.AllowUserToResizeRows = false;
            this.ftpGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.ftpGrid.BackgroundColor = SystemColors.Window;
            this.ftpGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ftpGrid.CellBorderStyle = DataGridViewCellBorderStyle.None;
            this.ftpGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ftpGrid.Columns.AddRange(new DataGridViewColumn[]
                                              {
                                                  this.FileName,
                                                  this.Type,
                                                  this.FileSize,
                                                  this.ChangeDate
                                              });
            this.ftpGrid.ContextMenuStrip = this.columnsMenu;
            this.ftpGrid.Dock = DockStyle.Fill;
            this.ftpGrid.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.ftpGrid.Location = new Point(0, 31);
            this.ftpGrid.Name = "ftpGrid";
            this.ftpGrid.ReadOnly = true;
            this.ftpGrid.RowHeadersVisible = false;
            this.ftpGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.ftpGrid.ScrollBars = ScrollBars.Vertical;
            this.ftpGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ftpGrid.ShowCellErrors = false;
            this.ftpGrid.ShowCellToolTips = false;
            this.ftpGrid.ShowEditingIcon = false;
            this.ftpGrid.ShowRowErrors = false;
            this.ftpGrid.Size = new Size(1010, 556);
            this.ftpGrid.TabIndex = 3;
            this.ftpGrid.CellMouseClick += new DataGridViewCellMouseEventHandler(this.ftpGrid_CellMouseClick);
            this.ftpGrid.CellDoubleClick += new DataGridViewCellEventHandler(this.ftpGrid_CellDoubleClick);
            this.ftpGrid.EnterPressed += new EventHandler(this.ftpGrid_EnterPressed);
            // 
            // FileName
            // 
            this.FileName.HeaderText = "$ExplorerPage.Name";
            this.FileName.Name = "FileName";
            this.FileName.ReadOnly = true;
            this.FileName.Width = 500;
            // 
            // Type
            // 
            this.Type.HeaderText = "$ExplorerPage.Type";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            // 
            // FileSize
            // 
            this.FileSize.HeaderText = "$ExplorerPage.Size";
            this.FileSize.Name = "FileSize";
            this.FileSize.ReadOnly = true;
            // 
            // ChangeDate
            // 
            this.ChangeDate.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ChangeDate.HeaderText = "$ExplorerPage.ChangeDate";
            this.ChangeDate.Name = "ChangeDate";
            this.ChangeDate.ReadOnly = true;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer) (resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "errorstate");
            this.imageList1.Images.SetKeyName(1, "nocred");
            this.imageList1.Images.SetKeyName(2, "hascred");
            this.imageList1.Images.SetKeyName(3, "normalstate");
            this.imageList1.Images.SetKeyName(4, "go");
            // 
            // FtpManagerPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ftpGrid);
            this.Controls.Add(this.ftpMenu);
            this.Controls.Add(this.toolStrip);
            this.Name = "FtpManagerPage";
            this.Size = new Size(1010, 587);
            this.contextMenu.ResumeLayout(false);
            this.ftpMenu.ResumeLayout(false);
            this.ftpMenu.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.columnsMenu.ResumeLayout(false);
            ((ISupportInitialize) (this.ftpGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
