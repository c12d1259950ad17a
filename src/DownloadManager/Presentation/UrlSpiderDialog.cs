/*
 * Lets the user enter an http or https page address and a mask, scans that page for links on a
 * worker thread, and lists the results in a checked list. A Crawl click validates the address,
 * clears old results and starts the thread; Scan passes every control update through SafeExecute
 * and re-enables Crawl when done. Checked links are either copied to the clipboard as lines of
 * text or handed to the main form's download page. An Application.Idle handler keeps Copy and
 * Download enabled only while something is checked, and is removed when the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DWLManager.Startup.Resources;
using DWLManager.Startup;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.Core.Runtime;
using System.Linq;


namespace DWLManager.DownloadManager.Presentation
{
    public class UrlSpiderDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label linkLabel;
        private System.Windows.Forms.TextBox linkTextBox;
        private System.Windows.Forms.Label listLabel;
        private System.Windows.Forms.CheckedListBox linkListBox;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.Button downloadButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.TextBox maskTextBox;
        private System.Windows.Forms.Label maskLabel;
        private System.Windows.Forms.Button crawlButton;
        private System.Windows.Forms.Panel outputPanel;
        private System.Windows.Forms.Label resultLabel;
        private System.Windows.Forms.PictureBox marque;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem selectAllItem;
        private System.Windows.Forms.Label foundLabel;
        /// <summary>
        /// Disabled, unselectable list placed behind the output panel; its bounds extend two pixels
        /// past the panel on every side.
        /// </summary>
        private System.Windows.Forms.ListBox cont;

        public UrlSpiderDialog()
        {
            InitializeComponent();
            // Idle fires whenever the message loop runs out of messages, so button states follow
            // the checks without a per-item event; OnClosed removes this handler.
            Application.Idle += SetState;
        }

        // Start scanning the page on a background thread.
        private void crawlButton_Click(object sender, EventArgs e)
        {
            // On failure Validate has already set the error icon on the link box, and nothing else
            // changes.
            if (!Validate())
                return;

            // The texts are read here, on the window's thread, as they were validated.
            Uri page = new Uri(linkTextBox.Text);
            string mask = maskTextBox.Text;
            // A new Thread is foreground by default, so it runs to the end of the scan even if the
            // dialog closes first.
            Thread thread = new Thread(() => 
            {
                Scan(page, mask); 
            });
            // The list is cleared before the scan starts, and Crawl stays disabled until the scan
            // ends, so new results are never appended to old ones.
            marque.Visible = true;
            crawlButton.Enabled = false;
            linkListBox.Items.Clear();
            thread.Start();
        }

        // Validate the field contents.
        private bool Validate()
        {
            Uri page = null;
            // Whitespace-only input counts as empty.
            if (linkTextBox.Text.Trim().Length == 0)
            {
                errorProvider.SetError(linkTextBox, StringTable.GetString("UrlSpiderDialog.NoLinkError"));
                return false;
            }
            else if (!Uri.TryCreate(linkTextBox.Text, UriKind.Absolute, out page) ||(!StringComparer.OrdinalIgnoreCase.Equals(page.Scheme, Uri.UriSchemeHttp) &&
                !StringComparer.OrdinalIgnoreCase.Equals(page.Scheme, Uri.UriSchemeHttps)))
            {
                errorProvider.SetError(linkTextBox, StringTable.GetString("UrlSpiderDialog.InvalidLinkError"));
                return false;
            }

            // A null message clears any error icon left from an earlier attempt.
            errorProvider.SetError(linkTextBox, null);
            return true;
        }

        // Asks the page scange to scan the target location and extract links.
        private void Scan(Uri page, string mask)
        {
            HtmlPageScanner scanner = new HtmlPageScanner();
            // Runs on the worker thread; the rest of this method touches controls only inside
            // SafeExecute calls.
            var list = scanner.Scan(page, mask);

            // Hide the progress animation.
            marque.SafeExecute(() => { marque.Visible = false; crawlButton.Enabled = true; });
            // A null result means the scan failed, and the message includes scanner.Error; an
            // empty result gets the no-links message. Either way the list and count label are
            // hidden and resultLabel fills the panel.
            if (list == null || list.Count() == 0)
            {
                string message;
                if (list != null)
                    message = StringTable.GetString("UrlSpiderDialog.NoLinks");
                else
                    message = String.Format(StringTable.GetString("UrlSpiderDialog.Error"), scanner.Error);

                linkListBox.SafeExecute(() => { resultLabel.Visible = true; foundLabel.Visible = false; linkListBox.Visible = false; });
                resultLabel.SafeExecute(() => { resultLabel.Text = message; });
            }
            else
            {
                linkListBox.SafeExecute(() =>
                {
                    // Move the count label to the proper location.
                    foundLabel.Text = String.Format(StringTable.GetString("UrlSpiderDialog.Found"), list.Count());
                    // Right-aligns the count label with a 15-pixel margin: at the designer's
                    // 347-pixel client width a 27-pixel label lands at x 305.
                    foundLabel.Left = this.ClientSize.Width - 15 - foundLabel.Width;

                    // Display the result.
                    resultLabel.Visible = false;
                    foundLabel.Visible = true;
                    linkListBox.Visible = true;
                    foreach (var url in list)
                    {
                        linkListBox.Items.Add(url);
                    }
                });
            }
        }

        // Handle enabling/disabling of controls.
        private void SetState(object o, EventArgs e)
        {
            // Copy and Download both need at least one checked item; with none, both are disabled.
            downloadButton.Enabled = copyButton.Enabled = linkListBox.CheckedItems != null && linkListBox.CheckedItems.Count > 0;
        }

        // Localize the dialog, etc.
        private void UrlSpiderDialog_Load(object sender, EventArgs e)
        {
            // The designer texts are StringTable keys, replaced here by their localized strings;
            // the context menu is attached to the list at the same time.
            Text = StringTable.GetString(Text);
            linkLabel.Text = StringTable.GetString(linkLabel.Text);
            maskLabel.Text = StringTable.GetString(maskLabel.Text);
            listLabel.Text = StringTable.GetString(listLabel.Text);
            copyButton.Text = StringTable.GetString(copyButton.Text);
            downloadButton.Text = StringTable.GetString(downloadButton.Text);
            closeButton.Text = StringTable.GetString(closeButton.Text);
            crawlButton.Text = StringTable.GetString(crawlButton.Text);
            selectAllItem.Text = StringTable.GetString(selectAllItem.Text);
            linkListBox.ContextMenu = contextMenu;
        }

        // Select/Deselect all items.
        private void selectAllItem_Click(object sender, EventArgs e)
        {
            // Acts as a toggle: with nothing checked every item gets checked, otherwise every item
            // is unchecked, so 2 checked out of 5 leaves 0 checked.
            bool selection = linkListBox.CheckedItems.Count == 0;
            for (int i = 0; i < linkListBox.Items.Count; i++)
            {
                linkListBox.SetItemChecked(i, selection);
            }
        }

        // Copy the selected links to the clipboard.
        private void copyButton_Click(object sender, EventArgs e)
        {
            StringBuilder links = new StringBuilder();
            // Each checked item is cast to Uri, so the list must hold only Uri objects; each link
            // ends with a line break.
            foreach (Uri url in linkListBox.CheckedItems)
            {
                links.AppendLine(url.ToString());
            }

            Clipboard.SetText(links.ToString());
            this.Close();
        }

        // Download the select links.
        private void downloadButton_Click(object sender, EventArgs e)
        {
            this.Close();

            // The list goes to the main form's current page, which must be a DownloadPage for the
            // cast to succeed.
            List<DownloadProperties> list = new List<DownloadProperties>();
            foreach (Uri url in this.linkListBox.CheckedItems)
            {
                // Each checked link becomes a DownloadProperties with only Url set.
                list.Add(new DownloadProperties() { Url = url });
            }

            ((DownloadPage)Startup.Program.Environment.MainForm.CurrentPage).ConfigureDownloads(list);
        }

        // Check for our result window size and adjust as-needed.
        private void UrlSpiderDialog_Resize(object sender, EventArgs e)
        {
            // Keeps the count label's right edge 15 pixels from the client edge while the dialog
            // is resized, matching the placement done after a scan.
            foundLabel.Left = this.ClientSize.Width - 15 - foundLabel.Width;
        }

        // Detach the idle handler.
        protected override void OnClosed(EventArgs e)
        {
            // Application.Idle is static, so a handler left attached would keep calling SetState
            // on this dialog after it closes.
            Application.Idle -= SetState;
            base.OnClosed(e);
        }

        // Dispose of resource(s) used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //====== Class Designer generated code =======

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UrlSpiderDialog));
            this.linkLabel = new System.Windows.Forms.Label();
            this.linkTextBox = new System.Windows.Forms.TextBox();
            this.listLabel = new System.Windows.Forms.Label();
            this.linkListBox = new System.Windows.Forms.CheckedListBox();
            this.copyButton = new System.Windows.Forms.Button();
            this.downloadButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.maskTextBox = new System.Windows.Forms.TextBox();
            this.maskLabel = new System.Windows.Forms.Label();
            this.crawlButton = new System.Windows.Forms.Button();
            this.outputPanel = new System.Windows.Forms.Panel();
            this.resultLabel = new System.Windows.Forms.Label();
            this.marque = new System.Windows.Forms.PictureBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.selectAllItem = new System.Windows.Forms.MenuItem();
            this.foundLabel = new System.Windows.Forms.Label();
            this.cont = new System.Windows.Forms.ListBox();
            this.outputPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marque)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // linkLabel
            // 
            this.linkLabel.AutoSize = true;
            this.linkLabel.Location = new System.Drawing.Point(12, 9);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(129, 13);
            this.linkLabel.TabIndex = 0;
            this.linkLabel.Text = "UrlSpiderDialog.LinkLabel";
            // 
            // linkTextBox
            // 
            this.linkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.linkTextBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.linkTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.AllUrl;
            this.errorProvider.SetIconPadding(this.linkTextBox, -20);
            this.linkTextBox.Location = new System.Drawing.Point(15, 25);
            this.linkTextBox.Name = "linkTextBox";
            this.linkTextBox.Size = new System.Drawing.Size(317, 20);
            this.linkTextBox.TabIndex = 1;
            // 
            // listLabel
            // 
            this.listLabel.AutoSize = true;
            this.listLabel.Location = new System.Drawing.Point(12, 142);
            this.listLabel.Name = "listLabel";
            this.listLabel.Size = new System.Drawing.Size(125, 13);
            this.listLabel.TabIndex = 5;
            this.listLabel.Text = "UrlSpiderDialog.ListLabel";
            // 
            // linkListBox
            // 
            this.linkListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linkListBox.CheckOnClick = true;
            this.linkListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.linkListBox.FormattingEnabled = true;
            this.linkListBox.IntegralHeight = false;
            this.linkListBox.Location = new System.Drawing.Point(0, 0);
            this.linkListBox.Name = "linkListBox";
            this.linkListBox.Size = new System.Drawing.Size(313, 247);
            this.linkListBox.TabIndex = 6;
            // 
            // copyButton
            // 
            this.copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.copyButton.Location = new System.Drawing.Point(15, 423);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(75, 23);
            this.copyButton.TabIndex = 7;
            this.copyButton.Text = "UrlSpiderDialog.CopyButton";
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // downloadButton
            // 
            this.downloadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.downloadButton.Location = new System.Drawing.Point(96, 423);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(75, 23);
            this.downloadButton.TabIndex = 8;
            this.downloadButton.Text = "UrlSpiderDialog.DownloadButton";
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(257, 423);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 9;
            this.closeButton.Text = "UrlSpiderDialog.CloseButton";
            this.closeButton.UseVisualStyleBackColor = true;
            // 
            // maskTextBox
            // 
            this.maskTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.maskTextBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.AllUrl;
            this.maskTextBox.Location = new System.Drawing.Point(15, 73);
            this.maskTextBox.Name = "maskTextBox";
            this.maskTextBox.Size = new System.Drawing.Size(317, 20);
            this.maskTextBox.TabIndex = 3;
            // 
            // maskLabel
            // 
            this.maskLabel.AutoSize = true;
            this.maskLabel.Location = new System.Drawing.Point(12, 57);
            this.maskLabel.Name = "maskLabel";
            this.maskLabel.Size = new System.Drawing.Size(135, 13);
            this.maskLabel.TabIndex = 2;
            this.maskLabel.Text = "UrlSpiderDialog.MaskLabel";
            // 
            // crawlButton
            // 
            this.crawlButton.Location = new System.Drawing.Point(15, 104);
            this.crawlButton.Name = "crawlButton";
            this.crawlButton.Size = new System.Drawing.Size(105, 23);
            this.crawlButton.TabIndex = 4;
            this.crawlButton.Text = "UrlSpiderDialog.CrawlButton";
            this.crawlButton.UseVisualStyleBackColor = true;
            this.crawlButton.Click += new System.EventHandler(this.crawlButton_Click);
            // 
            // outputPanel
            // 
            this.outputPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.outputPanel.BackColor = System.Drawing.SystemColors.Window;
            this.outputPanel.Controls.Add(this.linkListBox);
            this.outputPanel.Controls.Add(this.resultLabel);
            this.outputPanel.Location = new System.Drawing.Point(17, 160);
            this.outputPanel.Name = "outputPanel";
            this.outputPanel.Size = new System.Drawing.Size(313, 247);
            this.outputPanel.TabIndex = 10;
            // 
            // resultLabel
            // 
            this.resultLabel.BackColor = System.Drawing.SystemColors.Window;
            this.resultLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.resultLabel.ForeColor = System.Drawing.SystemColors.GrayText;
            this.resultLabel.Location = new System.Drawing.Point(0, 0);
            this.resultLabel.Name = "resultLabel";
            this.resultLabel.Size = new System.Drawing.Size(313, 247);
            this.resultLabel.TabIndex = 0;
            this.resultLabel.Text = "Sorry, an unexpected error occured while trying to open a specified URL:";
            this.resultLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.resultLabel.Visible = false;
            // 
            // marque
            // 
            this.marque.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.marque.Image = ((System.Drawing.Image)(resources.GetObject("marque.Image")));
            this.marque.Location = new System.Drawing.Point(312, 106);
            this.marque.Name = "marque";
            this.marque.Size = new System.Drawing.Size(20, 18);
            this.marque.TabIndex = 11;
            this.marque.TabStop = false;
            this.marque.Visible = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.selectAllItem});
            // 
            // selectAllItem
            // 
            this.selectAllItem.Index = 0;
            this.selectAllItem.Text = "UrlSpiderDialog.SelectAllItem";
            this.selectAllItem.Click += new System.EventHandler(this.selectAllItem_Click);
            // 
            // foundLabel
            // 
            this.foundLabel.AutoSize = true;
            this.foundLabel.ForeColor = System.Drawing.Color.Blue;
            this.foundLabel.Location = new System.Drawing.Point(308, 142);
            this.foundLabel.Name = "foundLabel";
            this.foundLabel.Size = new System.Drawing.Size(27, 13);
            this.foundLabel.TabIndex = 12;
            this.foundLabel.Text = "({0})";
            this.foundLabel.Visible = false;
            // 
            // cont
            // 
            this.cont.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cont.Enabled = false;
            this.cont.IntegralHeight = false;
            this.cont.Location = new System.Drawing.Point(15, 158);
            this.cont.Name = "cont";
            this.cont.SelectionMode = System.Windows.Forms.SelectionMode.None;
            this.cont.Size = new System.Drawing.Size(317, 251);
            this.cont.TabIndex = 13;
            // 
            // UrlSpiderDialog
            // 
            this.AcceptButton = this.crawlButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(347, 457);
            this.Controls.Add(this.foundLabel);
            this.Controls.Add(this.marque);
            this.Controls.Add(this.outputPanel);
            this.Controls.Add(this.crawlButton);
            this.Controls.Add(this.maskTextBox);
            this.Controls.Add(this.maskLabel);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.downloadButton);
            this.Controls.Add(this.copyButton);
            this.Controls.Add(this.listLabel);
            this.Controls.Add(this.linkTextBox);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.cont);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(288, 382);
            this.Name = "UrlSpiderDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "UrlSpiderDialog.Title";
            this.Load += new System.EventHandler(this.UrlSpiderDialog_Load);
            this.Resize += new System.EventHandler(this.UrlSpiderDialog_Resize);
            this.outputPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.marque)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
