/*
 * Lists the configured hosts in a read-only grid, one row per host, and lets the user add, edit,
 * remove and copy them. Initialize fills the grid from the host list in the HostManagerOptions
 * config, and each row's Tag keeps its Host so every handler can map a selected row back to its
 * config entry. Adding and removing change the grid and that list together, so they stay aligned.
 * ProcessState applies the column options, and columnsMenu_Opening builds the column menu that
 * edits them.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.VisualBasic;

using DWLManager.Core.Runtime;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.HostManager.Configuration;
using DWLManager.Startup.Resources;
using DWLManager.Workspace;
using DWLManager.Workspace.Configuration;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.State;
using DWLManager.Workspace.Forms;

#endregion

namespace DWLManager.HostManager.Presentation
{
  public partial class HostManagerPage : UserControl, IPage, IControl
  {
    public HostManagerPage()
    {
      InitializeComponent();
      // The row menu's items share the handlers of the host menu's, and the column menu ends with
      // an item that opens the options of this page.
      toolStripMenuItem2.Click += copyHostNameToolStripMenuItem_Click;
      // This handler and removeHostItem's also run on Ctrl+Shift+C and Ctrl+R, the same shortcuts
      // the host menu items use.
      toolStripMenuItem3.Click += copyAllHostNamesToolStripMenuItem_Click;
      removeHostItem.Click += removeSelectedHostToolStripMenuItem_Click;
      var more = new ToolStripMenuItem().Initialize("HostManager.MoreColumns", null, columnsMoreItem_Click);
      // InitializeComponent subscribes columnsMenu_Opening before this handler, so on the first
      // opening the column items are added first and this item goes after them.
      columnsMenu.Opening += (o, e) => columnsMenu.Items.Add(more);
      LocalizationManager.Localize(this);
      ThemeManager.ApplyTheme(this);

      // Docking here, after the designer layout, makes the page fill its container and overrides
      // the designer's fixed 1010x587 size.
      this.Dock = DockStyle.Fill;
    }

    public bool CanClose()
    {
      return true;
    }

    /// <summary>
    /// Applies the column options, which the column menu and the options dialog change.
    /// </summary>
    public void ProcessState()
    {
      HostManagerOptions config = Config.Query<HostManagerOptions>();
      // Looks up each grid column by the enum value's name, so each HostManagerColumns value other
      // than None needs a grid column with the same Name. With DisplayColumns = HostName|Timeout,
      // only those two columns stay visible.
      foreach (HostManagerColumns column in Enum.GetValues(typeof(HostManagerColumns)))
        if (column != HostManagerColumns.None)
          hostGrid.Columns[column.ToString()].Visible = (config.DisplayColumns & column) == column;
      hostGrid.AllowUserToResizeColumns = config.AllowResizeColumns;
      hostGrid.AllowUserToOrderColumns = config.AllowRegroupColumns;
    }

    public void Open()
    {
    }

    public void Initialize(Main parent, DataGridView logControl)
    {
      // Must run before any handler, because the row Tags set here are what the handlers cast to
      // Host.
      foreach (Host h in Config.Query<HostManagerOptions>().Hosts)
        hostGrid.Rows.Add(CreateRow(h));

        this._logControl = logControl;
    }

    private DataGridViewRow CreateRow(Host h)
    {
      DataGridViewRow tr = new DataGridViewRow();

      tr.Cells.Add(CreateCell(h.HostName));
      tr.Cells.Add(CreateCell(h.Description));
      tr.Cells.Add(CreateCell(h.GeneralOptions.Timeout.ToDisplayString()));
      tr.Cells.Add(CreateCell(h.GeneralOptions.ErrorLimit.ToDisplayString()));
      tr.Cells.Add(CreateCell(h.GeneralOptions.Priority.ToDisplayString()));
      tr.Cells.Add(CreateCell(h.GeneralOptions.MaximumDownloadConnections.ToDisplayString()));

      // Every handler reads the Host back from this Tag instead of parsing the cell text.
      tr.Tag = h;
      tr.ContextMenuStrip = this.contextMenu;

      return tr;
    }

    private void UpdateRow(DataGridViewRow tr, Host h)
    {
      // The indices follow the designer's column order: HostName, Description, Timeout,
      // ErrorLimit, Priority, MaximumConnections. CreateRow adds its cells in the same order.
      tr.Cells[0].Value = h.HostName;
      tr.Cells[1].Value = h.Description;
      tr.Cells[2].Value = h.GeneralOptions.Timeout.ToDisplayString();
      tr.Cells[3].Value = h.GeneralOptions.ErrorLimit.ToDisplayString();
      tr.Cells[4].Value = h.GeneralOptions.Priority.ToDisplayString();
      tr.Cells[5].Value = h.GeneralOptions.MaximumDownloadConnections.ToDisplayString();
    }

    private DataGridViewCell CreateCell(string value)
    {
      DataGridViewCell cell = new DataGridViewTextBoxCell();
      cell.Value = value;

      return cell;
    }
  

    #region Properties

    public Page PageType
    {
      get { return Page.HostManager; }
    }

    public MenuStrip MainMenu
    {
      get { return this.hostMenu; }
    }

    public ContextMenuStrip ContextMenu
    {
      get { return this.contextMenu; }
    }

    public ContextMenuStrip ColumnsMenu
    {
      get { return this.columnsMenu; }
    }

    /// <summary>
    /// The page has no log of its own, so it returns null; NavigationPane returns null for the same
    /// reason.
    /// </summary>
    public DWLManager.Logging.ILog ActiveLog 
    {
      get { return null; }
    }

    public DataGridView LogControl
    {
      get { return _logControl; }
      set { _logControl = value; }
    }
    DataGridView _logControl;

    public DataGridView DisplayControl
    {
      get { return this.hostGrid; }
    }

    public ToolStrip ToolBar
    {
      get { return this.toolStrip; }
    }

    public string CurrentStatus
    {
			get { return string.Empty; }
    }

    public Control NavigationPane
    {
			get { return null; }
    }
    #endregion

    #region Event Handlers

    private void addNewHostToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Host h = new Host();

      ShowHostDialog(h, false);
    }

    private void hostPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Does nothing when no row is selected. MultiSelect is off, so at most one row can be
      // selected.
      if (hostGrid.SelectedRows.Count > 0)
      {
        Host h = (Host)hostGrid.SelectedRows[0].Tag;
        ShowHostDialog(h, true);
      }
    }

    /// <summary>
    /// With replace true, h is the selected row's own Host, and only that row's cells are
    /// refreshed. With replace false, h is a new Host, which is added to the config list and the
    /// grid only if its name is not already registered.
    /// </summary>
    private void ShowHostDialog(Host h, bool replace)
    {
      HostPropertiesDialog hostProperties = new HostPropertiesDialog();
      hostProperties.Host = h;

      if (hostProperties.ShowDialog(this) == DialogResult.OK)
      {
        if (replace)
        {
          DataGridViewRow tr = hostGrid.SelectedRows[0];

          UpdateRow(tr, h);
        }
        else
        {
          List<Host> currentHosts = Config.Query<HostManagerOptions>().Hosts;
          // Host names are compared without regard to case, so "alpha" counts as a duplicate of a
          // registered "ALPHA".
          if (currentHosts.Count((ht) => string.Compare(ht.HostName, hostProperties.Host.HostName, true) == 0) > 0)
          {
            MessageBox.Show(this, String.Format(StringTable.GetString("HostManager.HostAlreadyRegistered"), h.HostName),
              Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);

            hostProperties.Dispose();
            // Shows the dialog again with the host just entered, so the user can change the name.
            // The return stops the host from being added on this pass.
            ShowHostDialog(hostProperties.Host, replace);
            return;
          }

          currentHosts.Add(hostProperties.Host);
          hostGrid.Rows.Add(CreateRow(hostProperties.Host));
        }
      }
      hostProperties.Dispose();
    }

    private void hostGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      hostPropertiesToolStripMenuItem_Click(sender, EventArgs.Empty);
    }
    
    private void removeSelectedHostToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Asks for confirmation only when the workspace's PromptDialogs flags include RemoveHost;
      // otherwise it removes the selection without asking.
      if ((Config.Query<WorkspaceOptions>().PromptDialogs & PromptDialogs.RemoveHost) == PromptDialogs.RemoveHost)
        if (!this.Confirm())
          return;

      foreach (DataGridViewRow tr in this.hostGrid.SelectedRows)
      {
        Host h = (Host)tr.Tag;

        this.hostGrid.Rows.Remove(tr);
        // Removing the Host from the config list as well keeps it from being loaded the next time
        // Initialize runs.
        Config.Query<HostManagerOptions>().Hosts.Remove(h);
      }
    }

    private bool Confirm()
    {
      DialogResult result = MessageBox.Show(this, StringTable.GetString("HostManager.HostRemovePrompt"), this.ProductName, 
        MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);

      return result == DialogResult.Yes;
    }

    private void copyHostNameToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The grid row collection and the selected row collection both implement IList, so one
      // method serves both menu items.
      CopyHostNames(this.hostGrid.SelectedRows);
    }

    private void copyAllHostNamesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      CopyHostNames(this.hostGrid.Rows);
    }

    private void CopyHostNames(IList rows)
    {
      StringBuilder sb = new StringBuilder();

      // AppendLine writes each name on its own line, so the copied text ends with a line break.
      foreach (DataGridViewRow tr in rows)
        sb.AppendLine(((Host)tr.Tag).HostName);

      Clipboard.SetText(sb.ToString());
    }

    private void hostGrid_EnterPressed(object sender, EventArgs e)
    {
      hostPropertiesToolStripMenuItem_Click(sender, e);
    }

    private void columnsMoreItem_Click(object sender, EventArgs e)
    {
      ((Main)this.ParentForm).ShowOptionsDialog("Host Manager");
    }

    private void columnsMenu_Opening(object sender, CancelEventArgs e)
    {
      HostManagerOptions config = Config.Query<HostManagerOptions>();

      // The designer's separator is the only item at first, so the items below are built once, on
      // the first opening; later openings only refresh the check marks.
      if (columnsMenu.Items.Count == 1) //Only opening more columns menu
      {
        foreach (ValuePair<string, int> vp in config.DisplayColumns.GetDisplayNames())
        {
          EventHandler click = (o, evt) => 
          {
            // The check mark was set from DisplayColumns when the menu opened, so a checked item's
            // bit is set and XOR clears it. For example, with HostName|Timeout set, clicking the
            // checked Timeout item leaves only HostName.
            if (((ToolStripMenuItem)o).Checked)
              config.DisplayColumns ^= (HostManagerColumns)((ToolStripMenuItem)o).Tag;
            else
              config.DisplayColumns |= (HostManagerColumns)((ToolStripMenuItem)o).Tag;
          };

          // Inserting at Count - 1 keeps the column items above the separator. The two toggles
          // below are appended after it.
          columnsMenu.Items.Insert(columnsMenu.Items.Count - 1, new ToolStripMenuItem().Initialize(vp.Name, vp.Value, click));
        }

        columnsMenu.Items.Insert(columnsMenu.Items.Count, new ToolStripMenuItem().Initialize("HostManagerOptions.AllowResizeColumns", 
          new Func<bool>(() => config.AllowResizeColumns), 
            new EventHandler((o, ev) => { config.AllowResizeColumns = !config.AllowResizeColumns; })));


        columnsMenu.Items.Insert(columnsMenu.Items.Count, new ToolStripMenuItem().Initialize("HostManagerOptions.AllowRegroupColumns", 
          new Func<bool>(() => config.AllowRegroupColumns), 
            new EventHandler((o, ev) => { config.AllowRegroupColumns = !config.AllowRegroupColumns; })));
      }

      foreach (ToolStripItem mi in columnsMenu.Items)
      {
        // A Func<bool> Tag marks a toggle item, whose check mark comes from the delegate. A column
        // item's Tag is its HostManagerColumns flag. Items with a null Tag, such as the separator,
        // are skipped.
        if (mi.Tag is Func<bool>)
          ((ToolStripMenuItem)mi).Checked = ((Func<bool>)mi.Tag).Invoke();
        else if (mi.Tag != null)
        {
          HostManagerColumns val = (HostManagerColumns)mi.Tag;

          ((ToolStripMenuItem)mi).Checked = (config.DisplayColumns & val) == val;
        }
      }
    }

    #endregion

    #region System Controls

    private System.Windows.Forms.ToolStripMenuItem removeHostItem;
    private System.Windows.Forms.DataGridViewTextBoxColumn Timeout;
    private System.Windows.Forms.DataGridViewTextBoxColumn ErrorLimit;
    private System.Windows.Forms.DataGridViewTextBoxColumn Priority;
    private System.Windows.Forms.DataGridViewTextBoxColumn MaximumConnections;
    private System.Windows.Forms.DataGridViewTextBoxColumn HostName;
    private System.Windows.Forms.DataGridViewTextBoxColumn Description;
    #endregion
  }
}
