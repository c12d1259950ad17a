/*
 * Builds the options dialog: on load it fills the page list from the registered options, with a
 * header item per group of consecutive visible options and one entry per option that carries its
 * index into Config.RegisteredOptions. Selecting an entry asks Renderer to build that option set's
 * editor and puts it in the right-hand panel. Accept lets Renderer apply the edits and then saves
 * through Config.Update.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;
using DWLManager.Workspace.Forms;

namespace DWLManager.Configuration.Presentation
{
    public class ConfigurationDialog : Form
    {

        private IContainer components = null;
        private Button acceptButton;
        private Button cancelButton;
        private Panel controlPanel;
        private GroupListBox pageBox;

        /// <summary>
        /// Created in the constructor and reused for every page, so it holds the edits that
        /// acceptButton_Click applies.
        /// </summary>
        public OptionPageRenderer Renderer { private set; get; }

        public ConfigurationDialog()
        {
            InitializeComponent();
            Renderer = new OptionPageRenderer();
        }

        /// <summary>
        /// Category whose header is selected when the dialog opens; compared without regard to
        /// case.
        /// </summary>
        public string DisplayCategory { set; get; }

        private void ConfigurationDialog_Load(object sender, EventArgs e)
        {
            string currentGroup = string.Empty;
            int activeIndex = 0;
            // i counts hidden options too, so an entry's stored index always points at its own
            // option. For options A (X), B (X), C (Y), the items are ">X", "A|0", "B|1", ">Y",
            // "C|2", and DisplayCategory "Y" selects index 3.
            for (int i = 0; i < Config.RegisteredOptions.Count; i++)
            {
                RegistrationInfo option = Config.RegisteredOptions[i];
                if (option.Hidden)
                    continue;

                string group = DWLManager.Startup.Resources.StringTable.GetString(option.Category);
                // A header is added only when the localized group changes, so a category that
                // comes back after another one gets a second header.
                if (currentGroup != group)
                {
                    pageBox.Items.Add(string.Format(">{0}", group));
                    if (string.Compare(option.Category, DisplayCategory, true) == 0)
                        activeIndex = pageBox.Items.Count - 1;
                    currentGroup = group;
                }

                pageBox.Items.Add(string.Format("{0}|{1}",
                    DWLManager.Startup.Resources.StringTable.GetString(option.ShortName), i));
            }

            // Stays 0 when no header matches DisplayCategory.
            pageBox.SelectedIndex = activeIndex;
            Text = GetString("DialogTitle");
            acceptButton.Text = GetString("AcceptTitle");
            cancelButton.Text = GetString("CancelTitle");
        }

        void pageBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = pageBox.GetSelectedValue();
            // The handler treats -1 as "no option"; the panel keeps its current editor.
            if (selectedIndex != -1)
            {
                controlPanel.Controls.Clear();
                RegistrationInfo option = Config.RegisteredOptions[selectedIndex];
                Options options = Config.Query(option.Id);
                Control ctrl = Renderer.RenderOptions(options);
                controlPanel.Controls.Add(ctrl);
            }
        }

        #region ok button handling

        void acceptButton_Click(object sender, EventArgs e)
        {
            if (Renderer.ApplyChanges())
                MessageBox.Show(this, GetString("RequiresRestart"), ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

            // Runs whether or not ApplyChanges reported that a restart is needed.
            Config.Update();
        }

        #endregion

        string GetString(string key)
        {
            return DWLManager.Startup.Resources.StringTable.GetString(string.Format("Options.{0}", key));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.acceptButton = new Button();
            this.cancelButton = new Button();
            this.controlPanel = new Panel();
            this.pageBox = new GroupListBox();
            this.SuspendLayout();
            // 
            // acceptButton
            // 
            this.acceptButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.acceptButton.DialogResult = DialogResult.OK;
            this.acceptButton.Location = new Point(424, 496);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new Size(75, 23);
            this.acceptButton.TabIndex = 1;
            this.acceptButton.Text = "Options.AcceptTitle";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new EventHandler(this.acceptButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(514, 496);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Options.CancelTitle";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // controlPanel
            // 
            this.controlPanel.Location = new Point(187, 13);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new Size(402, 470);
            this.controlPanel.TabIndex = 3;
            // 
            // pageBox
            // 
            this.pageBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.pageBox.FormattingEnabled = true;
            this.pageBox.IntegralHeight = false;
            this.pageBox.ItemHeight = 18;
            this.pageBox.Location = new Point(12, 13);
            this.pageBox.Name = "pageBox";
            this.pageBox.Size = new Size(162, 470);
            this.pageBox.TabIndex = 4;
            this.pageBox.SelectedIndexChanged += new EventHandler(this.pageBox_SelectedIndexChanged);
            // 
            // ConfigurationDialog
            // 
            this.AcceptButton = this.acceptButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(603, 529);
            this.Controls.Add(this.pageBox);
            this.Controls.Add(this.controlPanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.acceptButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigurationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options.DialogTitle";
            this.Load += new EventHandler(this.ConfigurationDialog_Load);
            this.ResumeLayout(false);
        }

    }

}
