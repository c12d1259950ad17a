/*
 * User control on the download page that lets the user filter downloads by time period, status,
 * file type and tags, keeping every choice in the shared DownloadManagerDisplayOptions
 * configuration object. The designer builds the controls, then the Load handler localizes the
 * labels, binds each selector to its option enum's display names and writes each new selection
 * straight back to the options. The tag list is rebuilt from the tags of queued downloads whenever
 * the queue reports a tag change, an addition or a removal, and its check marks are restored from
 * the saved tag filter. Update and the public properties let the page read or push the current
 * selections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Startup;
using DWLManager.Startup.Resources;
using DWLManager.Workspace.Forms;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// Provides the navigation pane of the <see cref="DownloadPage"/>.
    /// </summary>
    public class NavigationPane : UserControl
    {
        /// <summary>
        /// Source of the icons shown beside the status and file-type entries.
        /// </summary>
        private DownloadPage page;
        private IContainer components;
        private Label showLabel;
        private IconComboBox periodComboBox;
        private GroupSeparator groupSeparator1;
        private ListBox backgroundListBox;
        private Label statusLabel;
        private IconComboBox statusComboBox;
        private Label typeLabel;
        private IconListBox typeListBox;
        private Panel infoPanel;
        private PictureBox pictureBox;
        private ImageList imageList;
        /// <summary>
        /// Index 0 always holds the localized "all tags" entry; when it is checked, no tag filter
        /// applies.
        /// </summary>
        private CheckedListBox tagList;
        private Label tagLabel;
        private Label infoLabel;

        /// <summary>
        /// Initializes an new instance of the NavigationPane class.
        /// </summary>
        /// <param name="page">The <see cref="DownloadPage">Download page</see></param>
        public NavigationPane(DownloadPage page)
        {
            this.page = page;
            InitializeComponent();
        }

        private void NavigationPane_Load(object sender, EventArgs e)
        {
            // The designer stores string-table keys in these Text properties, so each label is
            // replaced by its translation here.
            showLabel.Text = StringTable.GetString(showLabel.Text);
            statusLabel.Text = StringTable.GetString(statusLabel.Text);
            typeLabel.Text = StringTable.GetString(typeLabel.Text);
            infoLabel.Text = StringTable.GetString(infoLabel.Text);
            tagLabel.Text = StringTable.GetString(tagLabel.Text);
            pictureBox.Image = imageList.Images["Exclamation"];

            DownloadManagerDisplayOptions opt = Config.Query<DownloadManagerDisplayOptions>();

            periodComboBox.DefaultImage = Image.FromStream(typeof(NavigationPane).
                                                           Assembly.GetManifestResourceStream("DWLManager.Images.calendar.png"));

            // All three selectors bind to items exposing Name and Value, where Value is the enum's
            // integer, which is why SelectedValue is assigned as an int and cast back to the enum
            // when read.
            typeListBox.DisplayMember = periodComboBox.DisplayMember
                = statusComboBox.DisplayMember = "Name";
            typeListBox.ValueMember = periodComboBox.ValueMember
                = statusComboBox.ValueMember = "Value";

            periodComboBox.DataSource = opt.FilterTime.GetDisplayNames();
            periodComboBox.SelectedValue = (int)opt.FilterTime;
            // Each selection change is written straight into the options object, so the
            // configuration follows the controls without a separate save step.
            periodComboBox.SelectedIndexChanged += (o, ev) =>
                opt.FilterTime = (TimePeriod)periodComboBox.SelectedValue;

            List<IconListEntry> entries = new List<IconListEntry>();

            foreach (var v in opt.FilterStatus.GetDisplayNames())
            {
                // Each entry's icon is looked up by the name of its enum member.
                entries.Add(new IconListEntry()
                {
                    Text = v.Name,
                    Value = v.Value,
                    Icon = page.GetDownloadImage(((FilterStatus)v.Value).ToString())
                });
            }

            statusComboBox.DataSource = entries;
            statusComboBox.SelectedValue = (int)opt.FilterStatus;
            statusComboBox.SelectedIndexChanged += (o, ev) =>
                opt.FilterStatus = (FilterStatus)statusComboBox.SelectedValue;

            entries = new List<IconListEntry>();

            foreach (var v in opt.FilterFileType.GetDisplayNames())
            {
                entries.Add(new IconListEntry()
                {
                    Text = v.Name,
                    Value = v.Value,
                    Icon = page.GetDownloadImage(((FileType)v.Value).ToString())
                });
            }

            typeListBox.DataSource = entries;
            typeListBox.SelectedValue = (int)opt.FilterFileType;
            typeListBox.SelectedValueChanged += (o, ev) =>
                opt.FilterFileType = (FileType)typeListBox.SelectedValue;
            
            UpdateTagList();
            // The tag list is rebuilt on every queue change that can add or remove a tag.
            QueueManager.Instance.DownloadTagChanged += (o, ev) => UpdateTagList();
            QueueManager.Instance.DownloadAdded += (o, ev) => UpdateTagList();
            QueueManager.Instance.DownloadRemoved += (o, ev) => UpdateTagList();
        }

        /// <summary>
        /// Rebuilds the tag list from scratch: the "all" entry first, then each distinct tag from
        /// downloads that have one, in the order the queue returns them. A download's tag string is
        /// split at both ';' and ',', so "video;music,video" yields "video" and "music", and the
        /// dictionary keeps a tag from being listed twice across all downloads.
        /// </summary>
        private void UpdateTagList()
        {
            tagList.Items.Clear();
            tagList.Items.Add(StringTable.GetString("DownloadsNav.TagAll"));

            Dictionary<string, string> unique = new Dictionary<string, string>();
            string[] tags;
            string filterTag;

            foreach (IDownloadProcess p in QueueManager.Instance.Query(p => !string.IsNullOrEmpty(p.Properties.GeneralOptions.DownloadTag)))
            {
                tags = p.Properties.GeneralOptions.DownloadTag.Split(';', ',');

                foreach (string s in tags)
                {
                    if (!unique.ContainsKey(s))
                    {
                        tagList.Items.Add(s);
                        unique.Add(s, s);
                    }
                }
            }

            // The saved filter is reapplied last because clearing the items dropped every check
            // mark.
            filterTag = Config.Query<DownloadManagerDisplayOptions>().FilterTag;
            SelectedTags = (filterTag != null ? filterTag.Split(';', ',') : null);
        }

        /// <summary>
        /// Updates all download options.
        /// </summary>
        public void Update()
        {
            // Re-reads status and file type from the configuration. Controls with no items yet, as
            // before the Load handler binds them, are skipped.
            DownloadManagerDisplayOptions opt = Config.Query<DownloadManagerDisplayOptions>();

            if (statusComboBox.Items.Count > 0)
                statusComboBox.SelectedValue = (int)opt.FilterStatus;

            if (typeListBox.Items.Count > 0)
                typeListBox.SelectedValue = (int)opt.FilterFileType;
        }

        /// <summary>
        /// Gets all tags.
        /// </summary>
        public string[] AllTags
        {
            // Includes the localized "all" entry at index 0.
            get { return tagList.Items.Cast<string>().ToArray(); }
        }

        /// <summary>
        /// Gets or sets the selected tags.
        /// </summary>
        public string[] SelectedTags
        {
            get
            {
                // Null means no tag filter. It is returned whenever the "all" entry is checked,
                // even if other tags are checked too.
                if (tagList.GetItemChecked(0))
                    return null;

                return tagList.CheckedItems.Cast<string>().ToArray();
            }
            set
            {
                // No index equals int.MaxValue, so this unchecks every item.
                ClearExcept(int.MaxValue);

                // Null checks only the "all" entry. Names missing from the list are ignored.
                if (value != null)
                {
                    foreach (string s in value)
                    {
                        int index = tagList.Items.IndexOf(s);

                        if (index != -1)
                            tagList.SetItemChecked(index, true);
                    }
                }
                else
                    tagList.SetItemChecked(0, true);
            }
        }

        /// <summary>
        /// Unchecks every item except the one at the given index.
        /// </summary>
        private void ClearExcept(int index)
        {
            for (int i = 0; i < tagList.Items.Count; i++)
                if (i != index)
                    tagList.SetItemChecked(i, false);
        }

        /// <summary>
        /// Gets or sets the currently selected period.
        /// </summary>
        public TimePeriod FilterTime
        {
            get { return (TimePeriod)periodComboBox.SelectedValue; }
            set { periodComboBox.SelectedValue = (int)value; }
        }

        /// <summary>
        /// Gets or sets the currently selected filter status.
        /// </summary>
        public FilterStatus FilterStatus
        {
            get { return (FilterStatus)statusComboBox.SelectedValue; }
            set { statusComboBox.SelectedValue = (int)value; }
        }

        /// <summary>
        /// Gets or sets the currently selected file type.
        /// </summary>
        public FileType FilterFileType
        {
            get { return (FileType)typeListBox.SelectedValue; }
            set { typeListBox.SelectedValue = (int)value; }
        }

        /// <summary>
        /// Gets or sets whether the information panel displays or not.
        /// </summary>
        public bool InfoVisible
        {
            get { return infoPanel.Visible; }
            set { infoPanel.Visible = value; }
        }

        /// <summary>
        /// Keeps the "all" entry exclusive. Choosing it unchecks every tag. Choosing any other item
        /// checks "all" only when nothing is left checked, and otherwise unchecks it. The result is
        /// saved as a comma-joined FilterTag, or null for all, which UpdateTagList splits again on
        /// reload.
        /// </summary>
        private void tagList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tagList.SelectedIndex == 0)
            {
                ClearExcept(0);
                tagList.SetItemChecked(0, true);
            }
            else
                tagList.SetItemChecked(0, tagList.CheckedItems.Count == 0);

            DownloadManagerDisplayOptions opt = Config.Query<DownloadManagerDisplayOptions>();
            opt.FilterTag = (SelectedTags != null ? String.Join(",", SelectedTags) : null);
        }

        /// <summary>
        /// Reapplies the same rules after a double-click, so the exclusivity of "all" and the saved
        /// filter stay in step with the check marks.
        /// </summary>
        private void tagList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            tagList_SelectedIndexChanged(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. backgroundListBox is a disabled, non-selectable list docked
        /// to fill the pane and added last, so it sits behind the other controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationPane));
            this.showLabel = new System.Windows.Forms.Label();
            this.backgroundListBox = new System.Windows.Forms.ListBox();
            this.statusLabel = new System.Windows.Forms.Label();
            this.typeLabel = new System.Windows.Forms.Label();
            this.infoPanel = new System.Windows.Forms.Panel();
            this.infoLabel = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.tagList = new System.Windows.Forms.CheckedListBox();
            this.tagLabel = new System.Windows.Forms.Label();
            this.typeListBox = new DWLManager.Workspace.Forms.IconListBox();
            this.statusComboBox = new DWLManager.Workspace.Forms.IconComboBox();
            this.groupSeparator1 = new DWLManager.Workspace.Forms.GroupSeparator();
            this.periodComboBox = new DWLManager.Workspace.Forms.IconComboBox();
            this.infoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // showLabel
            // 
            this.showLabel.AutoSize = true;
            this.showLabel.Location = new System.Drawing.Point(7, 10);
            this.showLabel.Name = "showLabel";
            this.showLabel.Size = new System.Drawing.Size(136, 13);
            this.showLabel.TabIndex = 0;
            this.showLabel.Text = "DownloadsNav.ShowLabel";
            // 
            // backgroundListBox
            // 
            this.backgroundListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backgroundListBox.Enabled = false;
            this.backgroundListBox.FormattingEnabled = true;
            this.backgroundListBox.IntegralHeight = false;
            this.backgroundListBox.Location = new System.Drawing.Point(0, 0);
            this.backgroundListBox.Name = "backgroundListBox";
            this.backgroundListBox.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.backgroundListBox.Size = new System.Drawing.Size(179, 588);
            this.backgroundListBox.TabIndex = 3;
            // 
            // statusLabel
            // 
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(7, 62);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(139, 13);
            this.statusLabel.TabIndex = 4;
            this.statusLabel.Text = "DownloadsNav.StatusLabel";
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(7, 130);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(133, 13);
            this.typeLabel.TabIndex = 6;
            this.typeLabel.Text = "DownloadsNav.TypeLabel";
            // 
            // infoPanel
            // 
            this.infoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.infoPanel.Controls.Add(this.infoLabel);
            this.infoPanel.Controls.Add(this.pictureBox);
            this.infoPanel.Location = new System.Drawing.Point(10, 444);
            this.infoPanel.Name = "infoPanel";
            this.infoPanel.Size = new System.Drawing.Size(156, 40);
            this.infoPanel.TabIndex = 8;
            this.infoPanel.Visible = false;
            // 
            // infoLabel
            // 
            this.infoLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.infoLabel.AutoEllipsis = true;
            this.infoLabel.Location = new System.Drawing.Point(25, 3);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new System.Drawing.Size(127, 32);
            this.infoLabel.TabIndex = 11;
            this.infoLabel.Text = "DownloadsNav.Info";
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(3, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(16, 16);
            this.pictureBox.TabIndex = 9;
            this.pictureBox.TabStop = false;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "Exclamation");
            // 
            // tagList
            // 
            this.tagList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tagList.CheckOnClick = true;
            this.tagList.FormattingEnabled = true;
            this.tagList.Location = new System.Drawing.Point(10, 344);
            this.tagList.Name = "tagList";
            this.tagList.Size = new System.Drawing.Size(156, 94);
            this.tagList.TabIndex = 9;
            this.tagList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tagList_MouseDoubleClick);
            this.tagList.SelectedIndexChanged += new System.EventHandler(this.tagList_SelectedIndexChanged);
            // 
            // tagLabel
            // 
            this.tagLabel.AutoSize = true;
            this.tagLabel.Location = new System.Drawing.Point(7, 328);
            this.tagLabel.Name = "tagLabel";
            this.tagLabel.Size = new System.Drawing.Size(128, 13);
            this.tagLabel.TabIndex = 10;
            this.tagLabel.Text = "DownloadsNav.TagLabel";
            // 
            // typeListBox
            // 
            this.typeListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.typeListBox.DefaultImage = null;
            this.typeListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.typeListBox.FormattingEnabled = true;
            this.typeListBox.IntegralHeight = false;
            this.typeListBox.ItemHeight = 17;
            this.typeListBox.Location = new System.Drawing.Point(10, 146);
            this.typeListBox.Name = "typeListBox";
            this.typeListBox.Size = new System.Drawing.Size(156, 176);
            this.typeListBox.TabIndex = 7;
            // 
            // statusComboBox
            // 
            this.statusComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.statusComboBox.DefaultImage = null;
            this.statusComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.statusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.statusComboBox.FormattingEnabled = true;
            this.statusComboBox.ItemHeight = 17;
            this.statusComboBox.Location = new System.Drawing.Point(10, 78);
            this.statusComboBox.Name = "statusComboBox";
            this.statusComboBox.Size = new System.Drawing.Size(156, 23);
            this.statusComboBox.TabIndex = 5;
            // 
            // groupSeparator1
            // 
            this.groupSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupSeparator1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.groupSeparator1.Location = new System.Drawing.Point(2, 115);
            this.groupSeparator1.Name = "groupSeparator1";
            this.groupSeparator1.Size = new System.Drawing.Size(172, 10);
            this.groupSeparator1.TabIndex = 2;
            // 
            // periodComboBox
            // 
            this.periodComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.periodComboBox.DefaultImage = null;
            this.periodComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.periodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.periodComboBox.FormattingEnabled = true;
            this.periodComboBox.ItemHeight = 17;
            this.periodComboBox.Location = new System.Drawing.Point(10, 26);
            this.periodComboBox.Name = "periodComboBox";
            this.periodComboBox.Size = new System.Drawing.Size(156, 23);
            this.periodComboBox.TabIndex = 1;
            // 
            // NavigationPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tagLabel);
            this.Controls.Add(this.tagList);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.typeListBox);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.statusComboBox);
            this.Controls.Add(this.groupSeparator1);
            this.Controls.Add(this.showLabel);
            this.Controls.Add(this.periodComboBox);
            this.Controls.Add(this.backgroundListBox);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(150, 34);
            this.Name = "NavigationPane";
            this.Size = new System.Drawing.Size(179, 588);
            this.Load += new System.EventHandler(this.NavigationPane_Load);
            this.infoPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
