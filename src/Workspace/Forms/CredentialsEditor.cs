using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;
using DWLManager.Startup.Resources;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// Edits <see cref="Core.Network.Credentials"/>: a user name, optionally written as "DOMAIN\user", and a password.
    /// </summary>
    public class CredentialsEditor : UserControl, IEditor
    {
        /// <summary>
        /// The credentials last assigned through <see cref="Value"/>, as returned by <see cref="GetKey"/>.
        /// </summary>
        private string originalKey;

        /// <summary>
        /// Arranges the labels and text boxes.
        /// </summary>
        private TableLayoutPanel layoutPanel;

        /// <summary>
        /// Labels the user name.
        /// </summary>
        private Label userNameLabel;

        /// <summary>
        /// Holds the user name.
        /// </summary>
        private TextBox userNameTextBox;

        /// <summary>
        /// Labels the password.
        /// </summary>
        private Label passwordLabel;

        /// <summary>
        /// Holds the password.
        /// </summary>
        private TextBox passwordTextBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="CredentialsEditor"/> class.
        /// </summary>
        public CredentialsEditor()
        {
            this.userNameLabel = new Label();
            this.userNameLabel.Anchor = AnchorStyles.Left;
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Text = StringTable.GetString("CredentialsEditor.UserName") + ":";

            this.userNameTextBox = new TextBox();
            this.userNameTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.userNameTextBox.TabIndex = 0;
            this.userNameTextBox.TextChanged += (o, e) => this.OnValueChanged();

            this.passwordLabel = new Label();
            this.passwordLabel.Anchor = AnchorStyles.Left;
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Text = StringTable.GetString("CredentialsEditor.Password") + ":";

            this.passwordTextBox = new TextBox();
            this.passwordTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.passwordTextBox.TabIndex = 1;
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.TextChanged += (o, e) => this.OnValueChanged();

            this.layoutPanel = new TableLayoutPanel();
            this.layoutPanel.Dock = DockStyle.Fill;
            this.layoutPanel.ColumnCount = 2;
            this.layoutPanel.RowCount = 2;
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.layoutPanel.Controls.Add(this.userNameLabel, 0, 0);
            this.layoutPanel.Controls.Add(this.userNameTextBox, 1, 0);
            this.layoutPanel.Controls.Add(this.passwordLabel, 0, 1);
            this.layoutPanel.Controls.Add(this.passwordTextBox, 1, 1);

            this.Controls.Add(this.layoutPanel);
            this.Size = new Size(401, 85);
        }

        /// <summary>
        /// Raised when the user name or the password changes.
        /// </summary>
        public event EventHandler<EditorEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the credentials. <c>null</c> means no user name; it is returned when the user name box is empty.
        /// </summary>
        public Credentials Credentials
        {
            get
            {
                if (this.userNameTextBox.Text.Length == 0)
                {
                    return null;
                }

                return new Credentials(this.userNameTextBox.Text, this.passwordTextBox.Text);
            }

            set
            {
                this.userNameTextBox.Text = value == null ? string.Empty : value.FullUserName;
                this.passwordTextBox.Text = value == null ? string.Empty : value.Password;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Core.Network.Credentials"/> as the value.
        /// </summary>
        public object Value
        {
            get
            {
                return this.Credentials;
            }

            set
            {
                var credentials = value as Credentials;
                this.originalKey = GetKey(credentials);
                this.Credentials = credentials;
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the credentials differ from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return GetKey(this.Credentials) != this.originalKey; }
        }

        /// <summary>
        /// The credentials editor has no standard values.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public void SetStandardValues(object value)
        {
        }

        /// <summary>
        /// Returns a string that is equal for equal user names and passwords, or <c>null</c> for no credentials.
        /// </summary>
        private static string GetKey(Credentials credentials)
        {
            return credentials == null ? null : credentials.FullUserName + "\n" + credentials.Password;
        }

        /// <summary>
        /// Raises <see cref="ValueChanged"/>.
        /// </summary>
        private void OnValueChanged()
        {
            var handler = this.ValueChanged;
            if (handler != null)
            {
                handler(this, new EditorEventArgs(this.Value));
            }
        }
    }
}
