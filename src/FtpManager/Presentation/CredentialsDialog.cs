/*
 * Dialog that edits a Credentials value through an embedded CredentialsEditor; the Credentials
 * property reads from and writes to that editor.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;

using DWLManager.Core.Network;
using DWLManager.Workspace.Forms;
using DWLManager.Core.Security;

namespace DWLManager.FtpManager.Presentation
{

    public class CredentialsDialog : Form
    {

        private IContainer components = null;
        private ErrorProvider errorProvider;
        private Button acceptButton;
        private Button cancelButton;
        private CredentialsEditor credentialsEditor;

        public Credentials Credentials
        {
            get { return credentialsEditor.Credentials; }
            set { credentialsEditor.Credentials = value; }
        }

        public CredentialsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The designer stores resource keys in the captions, and this handler swaps them for the
        /// looked-up strings; if it ran again, it would look up the already translated text as a
        /// key.
        /// </summary>
        private void CredentialsDialog_Load(object sender, EventArgs e)
        {
            this.Text = Startup.Resources.StringTable.GetString(this.Text);
            this.acceptButton.Text = Startup.Resources.StringTable.GetString(this.acceptButton.Text);
            this.cancelButton.Text = Startup.Resources.StringTable.GetString(this.cancelButton.Text);
        }

        /// <summary>
        /// components owns the ErrorProvider, so disposing releases it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.errorProvider = new ErrorProvider(this.components);
            this.acceptButton = new Button();
            this.cancelButton = new Button();
            this.credentialsEditor = new CredentialsEditor();
            ((ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // acceptButton
            // 
            this.acceptButton.DialogResult = DialogResult.OK;
            this.acceptButton.Location = new Point(247, 96);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new Size(75, 23);
            this.acceptButton.TabIndex = 6;
            this.acceptButton.Text = "Credentials.AcceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(334, 96);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Credentials.CancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // credentialsEditor
            // 
            this.credentialsEditor.Credentials = null;
            this.credentialsEditor.Location = new Point(10, -2);
            this.credentialsEditor.Name = "credentialsEditor";
            this.credentialsEditor.Padding = new Padding(0, 12, 0, 0);
            this.credentialsEditor.RelatedProperty = null;
            this.credentialsEditor.Size = new Size(401, 85);
            this.credentialsEditor.TabIndex = 9;
            this.credentialsEditor.Value = null;
            // 
            // CredentialsDialog
            // 
            this.AcceptButton = this.acceptButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(422, 127);
            this.Controls.Add(this.credentialsEditor);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.acceptButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CredentialsDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Credentials.DialogTitle";
            this.Load += new EventHandler(this.CredentialsDialog_Load);
            ((ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
