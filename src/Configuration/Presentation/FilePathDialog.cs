/*
 * A fixed-size dialog shows a description and a read-only path box whose value the caller sets and
 * reads; the browse button picks a file or a folder depending on ShowFileDialog. The layout grows
 * downward when the description wraps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DWLManager.Configuration.Presentation
{
    public class FilePathDialog : Form
    {
        public FilePathDialog()
        {
            InitializeComponent();
        }

        private void folderButton_Click(object sender, EventArgs e)
        {
            // The box is read-only, so the chosen dialog is the user's only way to change the
            // path; the current text seeds the dialog and is replaced only on OK.
            if (ShowFileDialog)
            {
                openFileDialog.FileName = folderTextBox.Text;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    folderTextBox.Text = openFileDialog.FileName;
                }
            }
            else
            {
                openFolderDialog.SelectedPath = folderTextBox.Text;
                if (openFolderDialog.ShowDialog() == DialogResult.OK)
                {
                    folderTextBox.Text = openFolderDialog.SelectedPath;
                }
            }
        }

        private void FilePathDialog_Load(object sender, EventArgs e)
        {
            // 13 is the designed single-line label height, and the label wraps at 399 pixels wide.
            // A description that wraps into a 26-pixel label moves the panel and both buttons down
            // by 13 and makes the form 13 taller.
            int heightdif = textLabel.Height - 13;
            if (heightdif > 0)
            {
                folderPanel.Top = folderPanel.Top + heightdif;
                acceptButton.Top = acceptButton.Top + heightdif;
                cancelButton.Top = cancelButton.Top + heightdif;
                Height = Height + heightdif;
            }

            // The designer texts are the string table keys, replaced here with localized text.
            acceptButton.Text = Startup.Resources.StringTable.GetString("FilePath.AcceptTitle");
            cancelButton.Text = Startup.Resources.StringTable.GetString("FilePath.CancelTitle");
        }

        public string DialogTitle
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Description
        {
            get { return textLabel.Text; }
            set { textLabel.Text = value; }
        }

        public string SelectedPath
        {
            get { return folderTextBox.Text; }
            set { folderTextBox.Text = value; }
        }

        public bool ShowFileDialog
        {
            get;
            set;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            folderPanel = new Panel();
            folderTextBox = new TextBox();
            folderButton = new Button();
            textLabel = new Label();
            cancelButton = new Button();
            acceptButton = new Button();
            openFileDialog = new OpenFileDialog();
            openFolderDialog = new FolderBrowserDialog();
            folderPanel.SuspendLayout();
            SuspendLayout();
            // 
            // folderPanel
            // 
            folderPanel.AutoSize = true;
            folderPanel.Controls.Add(folderTextBox);
            folderPanel.Controls.Add(folderButton);
            folderPanel.Location = new Point(12, 31);
            folderPanel.Margin = new Padding(3, 3, 3, 0);
            folderPanel.Name = "folderPanel";
            folderPanel.Size = new Size(399, 23);
            folderPanel.TabIndex = 36;
            // 
            // folderTextBox
            // 
            folderTextBox.BackColor = SystemColors.Window;
            folderTextBox.Location = new Point(0, 0);
            folderTextBox.Name = "folderTextBox";
            folderTextBox.ReadOnly = true;
            folderTextBox.Size = new Size(366, 20);
            folderTextBox.TabIndex = 13;
            // 
            // folderButton
            // 
            folderButton.Location = new Point(372, 0);
            folderButton.Name = "folderButton";
            folderButton.Size = new Size(24, 20);
            folderButton.TabIndex = 14;
            folderButton.Text = "...";
            folderButton.UseVisualStyleBackColor = true;
            folderButton.Click += new EventHandler(folderButton_Click);
            // 
            // textLabel
            // 
            textLabel.AutoSize = true;
            textLabel.Location = new Point(8, 12);
            textLabel.MaximumSize = new Size(399, 0);
            textLabel.Name = "textLabel";
            textLabel.Size = new Size(67, 13);
            textLabel.TabIndex = 37;
            textLabel.Text = "[Dialog Text]";
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(336, 66);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 23);
            cancelButton.TabIndex = 38;
            cancelButton.Text = "FilePath.CancelTitle";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // acceptButton
            // 
            acceptButton.DialogResult = DialogResult.OK;
            acceptButton.Location = new Point(250, 66);
            acceptButton.Name = "acceptButton";
            acceptButton.Size = new Size(75, 23);
            acceptButton.TabIndex = 39;
            acceptButton.Text = "FilePath.AcceptTitle";
            acceptButton.UseVisualStyleBackColor = true;
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "All files (*.*)|*.*|Queue definitions (*.xml)|*.xml";
            openFileDialog.Title = "Open Queue Definition";
            // 
            // FilePathDialog
            // 
            AcceptButton = acceptButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelButton;
            ClientSize = new Size(423, 99);
            Controls.Add(acceptButton);
            Controls.Add(cancelButton);
            Controls.Add(textLabel);
            Controls.Add(folderPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FilePathDialog";
            StartPosition = FormStartPosition.CenterParent;
            Text = "[Text]";
            Load += new EventHandler(FilePathDialog_Load);
            folderPanel.ResumeLayout(false);
            folderPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private Panel folderPanel;
        private TextBox folderTextBox;
        private Button folderButton;
        private Label textLabel;
        private Button cancelButton;
        private Button acceptButton;
        private OpenFileDialog openFileDialog;
        private FolderBrowserDialog openFolderDialog;
    }
}
