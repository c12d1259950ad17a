using System;
using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.HostManager.Presentation
{
  partial class HostManagerPage
  {
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.ContextMenuStrip contextMenu;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
    private System.Windows.Forms.MenuStrip hostMenu;
    private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem copyHostNameToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem copyAllHostNamesToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem hostManagerToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem registryANewHostToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem removeSelectedHostToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem hostPropertiesToolStripMenuItem;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton addHostButton;
    private System.Windows.Forms.ToolStripButton removeHostButton;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripButton propertiesStripButton;
    private System.Windows.Forms.ContextMenuStrip columnsMenu;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
    private DWLManager.Workspace.Forms.BufferedDataGridView hostGrid;


    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostManagerPage));
      this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.removeHostItem = new System.Windows.Forms.ToolStripMenuItem();
      this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hostMenu = new System.Windows.Forms.MenuStrip();
      this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyHostNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.copyAllHostNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.hostManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.registryANewHostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.removeSelectedHostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.hostPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.addHostButton = new System.Windows.Forms.ToolStripButton();
      this.removeHostButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.propertiesStripButton = new System.Windows.Forms.ToolStripButton();
      this.columnsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
      this.hostGrid = new DWLManager.Workspace.Forms.BufferedDataGridView();
      this.HostName = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Timeout = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.ErrorLimit = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.Priority = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.MaximumConnections = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.contextMenu.SuspendLayout();
      this.hostMenu.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.columnsMenu.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.hostGrid)).BeginInit();
      this.SuspendLayout();
      // 
      // contextMenu
      // 
      this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.removeHostItem,
            this.propertiesToolStripMenuItem});
      this.contextMenu.Name = "contextMenu";
      this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.contextMenu.Size = new System.Drawing.Size(301, 98);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem2.Image")));
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.toolStripMenuItem2.Size = new System.Drawing.Size(300, 22);
      this.toolStripMenuItem2.Tag = "HostManager,HasCurrentAny";
      this.toolStripMenuItem2.Text = "$HostManager.CopyItems";
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem3.Image")));
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
      this.toolStripMenuItem3.Size = new System.Drawing.Size(300, 22);
      this.toolStripMenuItem3.Tag = "HostManager,HasAny";
      this.toolStripMenuItem3.Text = "$HostManager.CopyItemsAll";
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(297, 6);
      // 
      // removeHostItem
      // 
      this.removeHostItem.Image = ((System.Drawing.Image)(resources.GetObject("removeHostItem.Image")));
      this.removeHostItem.Name = "removeHostItem";
      this.removeHostItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
      this.removeHostItem.Size = new System.Drawing.Size(300, 22);
      this.removeHostItem.Tag = "HostManager,HasCurrentAny";
      this.removeHostItem.Text = "$HostManager.Remove";
      // 
      // propertiesToolStripMenuItem
      // 
      this.propertiesToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
      this.propertiesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("propertiesToolStripMenuItem.Image")));
      this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
      this.propertiesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.LButton) 
            | System.Windows.Forms.Keys.MButton)
            | System.Windows.Forms.Keys.Back)));
      this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
      this.propertiesToolStripMenuItem.Tag = "HostManager,HasCurrentAny";
      this.propertiesToolStripMenuItem.Text = "$HostManager.Properties";
      this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.hostPropertiesToolStripMenuItem_Click);
      // 
      // hostMenu
      // 
      this.hostMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.hostManagerToolStripMenuItem});
      this.hostMenu.Location = new System.Drawing.Point(0, 0);
      this.hostMenu.Name = "hostMenu";
      this.hostMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.hostMenu.Size = new System.Drawing.Size(1010, 24);
      this.hostMenu.TabIndex = 1;
      this.hostMenu.Text = "menuStrip1";
      this.hostMenu.Visible = false;
      // 
      // editToolStripMenuItem
      // 
      this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyHostNameToolStripMenuItem,
            this.copyAllHostNamesToolStripMenuItem});
      this.editToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
      this.editToolStripMenuItem.MergeIndex = 1;
      this.editToolStripMenuItem.Name = "editToolStripMenuItem";
      this.editToolStripMenuItem.Size = new System.Drawing.Size(103, 20);
      this.editToolStripMenuItem.Tag = "HostManager,HasCurrentAny";
      this.editToolStripMenuItem.Text = "$MainForm.Edit";
      // 
      // copyHostNameToolStripMenuItem
      // 
      this.copyHostNameToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyHostNameToolStripMenuItem.Image")));
      this.copyHostNameToolStripMenuItem.Name = "copyHostNameToolStripMenuItem";
      this.copyHostNameToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.copyHostNameToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
      this.copyHostNameToolStripMenuItem.Tag = "HostManager,HasCurrentAny";
      this.copyHostNameToolStripMenuItem.Text = "$HostManager.CopyItems";
      this.copyHostNameToolStripMenuItem.Click += new System.EventHandler(this.copyHostNameToolStripMenuItem_Click);
      // 
      // copyAllHostNamesToolStripMenuItem
      // 
      this.copyAllHostNamesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyAllHostNamesToolStripMenuItem.Image")));
      this.copyAllHostNamesToolStripMenuItem.Name = "copyAllHostNamesToolStripMenuItem";
      this.copyAllHostNamesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.C)));
      this.copyAllHostNamesToolStripMenuItem.Size = new System.Drawing.Size(300, 22);
      this.copyAllHostNamesToolStripMenuItem.Tag = "HostManager,HasAny";
      this.copyAllHostNamesToolStripMenuItem.Text = "$HostManager.CopyItemsAll";
      this.copyAllHostNamesToolStripMenuItem.Click += new System.EventHandler(this.copyAllHostNamesToolStripMenuItem_Click);
      // 
      // hostManagerToolStripMenuItem
      // 
      this.hostManagerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.registryANewHostToolStripMenuItem,
            this.removeSelectedHostToolStripMenuItem,
            this.toolStripMenuItem1,
            this.hostPropertiesToolStripMenuItem});
      this.hostManagerToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
      this.hostManagerToolStripMenuItem.MergeIndex = 3;
      this.hostManagerToolStripMenuItem.Name = "hostManagerToolStripMenuItem";
      this.hostManagerToolStripMenuItem.Size = new System.Drawing.Size(203, 20);
      this.hostManagerToolStripMenuItem.Text = "$HostManager.HostManagerMenu";
      // 
      // registryANewHostToolStripMenuItem
      // 
      this.registryANewHostToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("registryANewHostToolStripMenuItem.Image")));
      this.registryANewHostToolStripMenuItem.Name = "registryANewHostToolStripMenuItem";
      this.registryANewHostToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
      this.registryANewHostToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
      this.registryANewHostToolStripMenuItem.Text = "$HostManager.Register";
      this.registryANewHostToolStripMenuItem.Click += new System.EventHandler(this.addNewHostToolStripMenuItem_Click);
      // 
      // removeSelectedHostToolStripMenuItem
      // 
      this.removeSelectedHostToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeSelectedHostToolStripMenuItem.Image")));
      this.removeSelectedHostToolStripMenuItem.Name = "removeSelectedHostToolStripMenuItem";
      this.removeSelectedHostToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
      this.removeSelectedHostToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
      this.removeSelectedHostToolStripMenuItem.Tag = "HostManager,HasCurrentAny";
      this.removeSelectedHostToolStripMenuItem.Text = "$HostManager.Remove";
      this.removeSelectedHostToolStripMenuItem.Click += new System.EventHandler(this.removeSelectedHostToolStripMenuItem_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(262, 6);
      // 
      // hostPropertiesToolStripMenuItem
      // 
      this.hostPropertiesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("hostPropertiesToolStripMenuItem.Image")));
      this.hostPropertiesToolStripMenuItem.Name = "hostPropertiesToolStripMenuItem";
      this.hostPropertiesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.LButton) 
            | System.Windows.Forms.Keys.MButton)
            | System.Windows.Forms.Keys.Back)));
      this.hostPropertiesToolStripMenuItem.Size = new System.Drawing.Size(265, 22);
      this.hostPropertiesToolStripMenuItem.Tag = "HostManager,HasCurrentAny";
      this.hostPropertiesToolStripMenuItem.Text = "$HostManager.Properties";
      this.hostPropertiesToolStripMenuItem.Click += new System.EventHandler(this.hostPropertiesToolStripMenuItem_Click);
      // 
      // toolStrip
      // 
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addHostButton,
            this.removeHostButton,
            this.toolStripSeparator1,
            this.propertiesStripButton});
      this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.toolStrip.Size = new System.Drawing.Size(1010, 31);
      this.toolStrip.Stretch = true;
      this.toolStrip.TabIndex = 2;
      this.toolStrip.Text = "toolStrip";
      this.toolStrip.Visible = false;
      // 
      // addHostButton
      // 
      this.addHostButton.AutoToolTip = false;
      this.addHostButton.Image = ((System.Drawing.Image)(resources.GetObject("addHostButton.Image")));
      this.addHostButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.addHostButton.Name = "addHostButton";
      this.addHostButton.Size = new System.Drawing.Size(174, 28);
      this.addHostButton.Tag = "";
      this.addHostButton.Text = "$HostManager.ButtonAdd";
      this.addHostButton.Click += new System.EventHandler(this.addNewHostToolStripMenuItem_Click);
      // 
      // removeHostButton
      // 
      this.removeHostButton.AutoToolTip = false;
      this.removeHostButton.Image = ((System.Drawing.Image)(resources.GetObject("removeHostButton.Image")));
      this.removeHostButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.removeHostButton.Name = "removeHostButton";
      this.removeHostButton.Size = new System.Drawing.Size(195, 28);
      this.removeHostButton.Tag = "HostManager,HasCurrentAny";
      this.removeHostButton.Text = "$HostManager.ButtonRemove";
      this.removeHostButton.Click += new System.EventHandler(this.removeSelectedHostToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 31);
      // 
      // propertiesStripButton
      // 
      this.propertiesStripButton.AutoToolTip = false;
      this.propertiesStripButton.Image = ((System.Drawing.Image)(resources.GetObject("propertiesStripButton.Image")));
      this.propertiesStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.propertiesStripButton.Name = "propertiesStripButton";
      this.propertiesStripButton.Size = new System.Drawing.Size(205, 28);
      this.propertiesStripButton.Tag = "HostManager,HasCurrentAny";
      this.propertiesStripButton.Text = "$HostManager.ButtonProperties";
      this.propertiesStripButton.Click += new System.EventHandler(this.hostPropertiesToolStripMenuItem_Click);
      // 
      // columnsMenu
      // 
      this.columnsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem10});
      this.columnsMenu.Name = "columnsMenu";
      this.columnsMenu.Size = new System.Drawing.Size(61, 10);
      this.columnsMenu.Opening += new System.ComponentModel.CancelEventHandler(this.columnsMenu_Opening);
      // 
      // toolStripMenuItem10
      // 
      this.toolStripMenuItem10.Name = "toolStripMenuItem10";
      this.toolStripMenuItem10.Size = new System.Drawing.Size(57, 6);
      // 
      // hostGrid
      // 
      this.hostGrid.AllowUserToAddRows = false;
      this.hostGrid.AllowUserToDeleteRows = false;
      this.hostGrid.AllowUserToOrderColumns = true;
      this.hostGrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
      this.hostGrid.BackgroundColor = System.Drawing.SystemColors.Window;
      this.hostGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.hostGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
      this.hostGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.hostGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.HostName,
            this.Description,
            this.Timeout,
            this.ErrorLimit,
            this.Priority,
            this.MaximumConnections});
      this.hostGrid.ContextMenuStrip = this.columnsMenu;
      this.hostGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.hostGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
      this.hostGrid.Location = new System.Drawing.Point(0, 31);
      this.hostGrid.MultiSelect = false;
      this.hostGrid.Name = "hostGrid";
      this.hostGrid.ReadOnly = true;
      this.hostGrid.RowHeadersVisible = false;
      this.hostGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.hostGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.hostGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.hostGrid.ShowCellErrors = false;
      this.hostGrid.ShowCellToolTips = false;
      this.hostGrid.ShowEditingIcon = false;
      this.hostGrid.ShowRowErrors = false;
      this.hostGrid.Size = new System.Drawing.Size(1010, 556);
      this.hostGrid.TabIndex = 3;
      this.hostGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.hostGrid_CellDoubleClick);
      this.hostGrid.EnterPressed += new System.EventHandler(this.hostGrid_EnterPressed);
      // 
      // HostName
      // 
      this.HostName.HeaderText = "$HostManager.HostName";
      this.HostName.Name = "HostName";
      this.HostName.ReadOnly = true;
      this.HostName.Width = 220;
      // 
      // Description
      // 
      this.Description.HeaderText = "$HostManager.Description";
      this.Description.Name = "Description";
      this.Description.ReadOnly = true;
      this.Description.Width = 250;
      // 
      // Timeout
      // 
      this.Timeout.HeaderText = "$HostManager.Timeout";
      this.Timeout.Name = "Timeout";
      this.Timeout.ReadOnly = true;
      this.Timeout.Width = 70;
      // 
      // ErrorLimit
      // 
      this.ErrorLimit.HeaderText = "$HostManager.ErrorLimit";
      this.ErrorLimit.Name = "ErrorLimit";
      this.ErrorLimit.ReadOnly = true;
      this.ErrorLimit.Width = 70;
      // 
      // Priority
      // 
      this.Priority.HeaderText = "$HostManager.Priority";
      this.Priority.Name = "Priority";
      this.Priority.ReadOnly = true;
      this.Priority.Width = 70;
      // 
      // MaximumConnections
      // 
      this.MaximumConnections.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.MaximumConnections.HeaderText = "$HostManager.Maximum";
      this.MaximumConnections.Name = "MaximumConnections";
      this.MaximumConnections.ReadOnly = true;
      // 
      // HostManagerPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.hostGrid);
      this.Controls.Add(this.hostMenu);
      this.Controls.Add(this.toolStrip);
      this.Name = "HostManagerPage";
      this.Size = new System.Drawing.Size(1010, 587);
      this.contextMenu.ResumeLayout(false);
      this.hostMenu.ResumeLayout(false);
      this.hostMenu.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.columnsMenu.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.hostGrid)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
