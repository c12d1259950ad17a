namespace DWLManager.DownloadManager.Presentation
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Security;
    using System.Windows.Forms;
    using DWLManager.Core.Network;
    using DWLManager.DownloadManager.Network;
    using DWLManager.DownloadManager.Network.ObjectModel;
    using DWLManager.Startup.Resources;
    using DWLManager.Workspace.Forms;

    /// <summary>
    /// Provides properties to perform download
    /// and visual control to change this properties.
    /// </summary>
    public partial class GeneralPropertiesControl : UserControl
    {
        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralPropertiesControl"/> class.
        /// </summary>
        public GeneralPropertiesControl()
        {
            this.InitializeComponent();
            // Taken before any error is set: on Mono the error icons join the panel's controls.
            this.fields = new Control[this.panel.Controls.Count];
            this.panel.Controls.CopyTo(this.fields, 0);

            this.UrlAnalyzer = new UrlAnalyzer(false);
        }

        private readonly Control[] fields;

        #endregion Constructors 

        #region Methods (19) 

        /// <summary>
        /// Determines whether specified controls have valid values.
        /// </summary>
        /// <returns><value>true</value> - all specified
        /// controls has correct values,
        /// <value>false</value> - otherwise.</returns>
        public bool IsValid()
        {
            // Remove error from all objects.
            foreach (Control control in this.fields)
            {
                // Markers from an earlier call, and the unknown-protocol marker from
                // CheckCurrentAdapter, are cleared first. Without this, fields that are now valid
                // would keep their old error icons.
                errorProvider.SetError(control, null);
            }

            // The checks stop at the first failure, so only one field is marked per call. The
            // order is credentials, folder, link, then file name, which differs from the order the
            // fields appear on screen.
            if (credentialsCheckBox.Checked && string.IsNullOrEmpty(userNameTextBox.Text))
            {
                return this.ReturnError(userNameTextBox, StringTable.GetString("AddDownload.UserNameRequired"));
            }

            // A password is required whenever credentials are ticked. An empty password is
            // rejected here even though the Credentials getter would accept it.
            if (credentialsCheckBox.Checked && string.IsNullOrEmpty(passwordTextBox.Text))
            {
                return this.ReturnError(passwordTextBox, StringTable.GetString("AddDownload.PasswordRequired"));
            }

            if (!this.ValidateTextField(folderTextBox))
            {
                return false;
            }

            if (!this.ValidateTextField(linkTextBox))
            {
                return false;
            }

            if (!this.ValidateTextField(renameTextBox))
            {
                return false;
            }

            return true;
        }

        private void credentialsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking only disables the boxes and keeps their text. The Credentials getter
            // ignores that text while the box is unticked.
            userNameTextBox.Enabled = passwordTextBox.Enabled = credentialsCheckBox.Checked;
        }

        private void credentials_TextChanged(object sender, EventArgs e)
        {
            Uri link;

            // The link is only rewritten when it already carries user info. Typing into the boxes
            // never adds user info to a link that has none.
            if (Uri.TryCreate(this.linkTextBox.Text, UriKind.Absolute, out link)
                && !string.IsNullOrEmpty(link.UserInfo))
            {
                // Writing linkTextBox.Text below would otherwise start a full link analysis, and
                // that analysis writes the credential boxes again. The earlier value comes back
                // afterwards, as the analysis itself writes these boxes with it set.
                bool disableAutoUpdate = this.DisableAutoUpdate;
                this.DisableAutoUpdate = true;

                if (!string.IsNullOrEmpty(this.passwordTextBox.Text)
                    && !string.IsNullOrEmpty(this.userNameTextBox.Text))
                {
                    // The user info is matched with its "@", so a name that also appears in the
                    // host or path is replaced only before the host.
                    this.linkTextBox.Text = this.linkTextBox.Text.Replace(link.UserInfo + "@",
                        string.Format("{0}:{1}@", userNameTextBox.Text, passwordTextBox.Text));
                }
                else if (!string.IsNullOrEmpty(this.userNameTextBox.Text))
                {
                    // if user wants to delete credentials.
                    this.linkTextBox.Text = this.linkTextBox.Text.Replace(link.UserInfo + "@", this.userNameTextBox.Text + "@");
                }

                this.DisableAutoUpdate = disableAutoUpdate;
            }
        }

        #endregion Methods 

        // Events

        /// <summary>
        /// Occurs when any change occurs on the link.
        /// </summary>
        public event EventHandler BuildLinkList;

        /// <summary>
        /// Occurs when links are split.
        /// </summary>
        public event EventHandler<UpdateLinksEventArgs> UpdateLinkList;

        /// <summary>
        /// Occurs when empty download should be added.
        /// </summary>
        public event EventHandler AddEmptyDownload;

        /// <summary>
        /// Occurs when link is invalid and should be replaced.
        /// </summary>
        public event EventHandler UpdateLink;

        /// <summary>
        /// Occurs when a host is recognized.
        /// </summary>
        public event EventHandler<HostEventArgs> HostRecognized;

        private void emptyRenameLabel_Click(object sender, EventArgs e)
        {
            // The label lies over the text box, so it is hidden first and focus is then moved to
            // the box underneath.
            this.emptyRenameLabel.Visible = false;
            this.renameTextBox.Focus();
        }

        private void renameTextBox_Leave(object sender, EventArgs e)
        {
            this.emptyRenameLabel.Visible = (this.renameTextBox.Text.Length == 0);
        }

        private void renameTextBox_Enter(object sender, EventArgs e)
        {
            this.emptyRenameLabel.Visible = false;
        }

        private void renameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Also reacts to text set in code, such as NewName being set to an empty string, and
            // not only to typing.
            this.emptyRenameLabel.Visible = (this.renameTextBox.Text.Length == 0);
        }

        private void linkTextBox_TextChanged(object sender, EventArgs e)
        {
            // This handler writes linkTextBox.Text itself several times. The flag stops those
            // writes from starting the analysis again.
            if (this.DisableAutoUpdate)
            {
                return;
            }

            // Assigning Text resets the caret, so the selection is saved here and restored at the
            // end.
            int length = this.linkTextBox.SelectionLength;
            int start = this.linkTextBox.SelectionStart;

            this.DisableAutoUpdate = true;

            CurrentData data = new CurrentData();

            data.RenameValue = this.renameTextBox.Text;
            // This is based on the user name box alone, whether or not the credentials box is
            // ticked.
            data.HasCredentials = this.userNameTextBox.Text.Length > 0;
            data.InputValue = this.linkTextBox.Text;

            AnalysisResult results = this.UrlAnalyzer.AnalyzeInput(data);

            // Clearing runs before setting, so when both flags come back, the new credentials win.
            if ((results.Actions & RequiredActions.ClearCredentials) == RequiredActions.ClearCredentials)
            {
                this.credentialsCheckBox.Checked = false;
                this.passwordTextBox.Text = this.userNameTextBox.Text = string.Empty;
            }

            if ((results.Actions & RequiredActions.SetCredentials) == RequiredActions.SetCredentials)
            {
                this.credentialsCheckBox.Checked = true;
                this.userNameTextBox.Text = results.Credentials.UserName;
                this.passwordTextBox.Text = results.Credentials.Password;
            }

            if ((results.Actions & RequiredActions.UpdateInput) == RequiredActions.UpdateInput)
            {
                this.linkTextBox.Text = results.InputValue;
                // The analyzer keeps state between calls. It is told about the text it just
                // produced so that the next edit is compared against it.
                this.UrlAnalyzer.ChangeState(this.linkTextBox.Text);
            }

            if ((results.Actions & RequiredActions.UpdateLink) == RequiredActions.UpdateLink)
            {
                this.OnUpdateLink();
            }

            // Several actions can each rewrite the link text. The last one that applies wins, so a
            // non-null InputValue from a link list overrides the earlier writes.
            if ((results.Actions & RequiredActions.AddEmptyDownload) == RequiredActions.AddEmptyDownload)
            {
                this.linkTextBox.Text = results.InputValue;
                this.OnAddEmptyDownload();
            }

            if ((results.Actions & RequiredActions.UpdateLinkList) == RequiredActions.UpdateLinkList)
            {
                // Handlers run before the text is replaced, so reading Link during this event
                // returns the text as it was before the analysis.
                this.OnUpdateLinkList(new UpdateLinksEventArgs(results.Downloads));

                if (results.InputValue != null)
                {
                    this.linkTextBox.Text = results.InputValue;
                }
            }

            if ((results.Actions & RequiredActions.SetHostDefaultData) == RequiredActions.SetHostDefaultData)
            {
                this.OnHostRecognized(new HostEventArgs(results.SampleHost));
            }

            // The adapter list is rebuilt from the final link text after every analysis.
            this.CheckCurrentAdapter();

            this.linkTextBox.SelectionLength = length;
            this.linkTextBox.SelectionStart = start;
            this.DisableAutoUpdate = false;
        }

        private void folderButton_Click(object sender, EventArgs e)
        {
            if (this.folderDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.folderTextBox.Text = this.folderDialog.SelectedPath;
            }
        }

        private void CheckCurrentAdapter()
        {
            Uri link;

            // The marker is shown only for an absolute URI whose protocol nobody handles. Text
            // that cannot be parsed clears the marker here; IsValid reports that case instead.
            if (Uri.TryCreate(this.linkTextBox.Text, UriKind.Absolute, out link)
                && DownloadProtocolManager.IdentifyProtocol(link) == null)
            {
                this.errorProvider.SetError(this.linkTextBox, StringTable.GetString("AddDownload.UnknownProtocol"));
            }
            else
            {
                this.errorProvider.SetError(this.linkTextBox, null);
            }

            // When the link does not parse, the list stays empty. The Adapter getter needs a
            // selected entry, and one is selected here only when at least one adapter is found.
            this.adapterCombo.Items.Clear();
            if (link != null)
            {
                this.adapterCombo.DefaultImage = Image.FromStream(
                    typeof(GeneralPropertiesControl).Assembly.GetManifestResourceStream(@"DWLManager.Images.web.png"));

                foreach (var adapter in DownloadAdapterManager.ObtainAdaptersInformation(link))
                {
                    this.adapterCombo.Items.Add(
                        new IconListEntry() { Icon = adapter.Image, Text = adapter.Name, Value = adapter.Key });
                }

                if (this.adapterCombo.Items.Count > 0)
                {
                    this.adapterCombo.SelectedIndex = 0;
                }
            }
        }

        private bool ValidateTextField(TextBox tb)
        {
            // Select validator.
            if (tb.Name == this.folderTextBox.Name)
            {
                // Load folder info to check the path.
                DirectoryInfo folderInfo = null;

                try
                {
                    // The constructor rejects malformed paths. Those exceptions leave folderInfo
                    // null, so they are reported as an invalid path. An empty string also ends up
                    // here.
                    folderInfo = new DirectoryInfo(tb.Text);
                }
                catch (SecurityException)
                {
                }
                catch (PathTooLongException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }

                // Check if folder exists in the system.
                if (folderInfo == null || !folderInfo.Exists)
                {
                    // The folder must already exist; it is never created here.
                    return this.ReturnError(tb, StringTable.GetString("AddDownload.PathInvalid"));
                }
            }
            else if (tb.Name == this.linkTextBox.Name)
            {
                if (string.IsNullOrEmpty(tb.Text))
                {
                    return this.ReturnError(tb, StringTable.GetString("AddDownload.UriRequired"));
                }

                Uri result;
                if (!Uri.TryCreate(tb.Text, UriKind.Absolute, out result))
                {
                    return this.ReturnError(tb, StringTable.GetString("AddDownload.UriInvalid"));
                }
            }
            else if (tb.Name == this.renameTextBox.Name)
            {
                try
                {
                    // An empty name is accepted and means the file is not renamed.
                    if (!string.IsNullOrEmpty(tb.Text))
                    {
                        // The FileInfo is built only so its constructor can check the name, then
                        // thrown away. A name such as "a:b" raises NotSupportedException, while
                        // "a\b.txt" passes as a relative path.
                        new FileInfo(tb.Text);
                    }
                }
                catch (ArgumentException)
                {
                    return this.ReturnError(tb, StringTable.GetString("AddDownload.FileNameInvalid"));
                }
                catch (PathTooLongException)
                {
                    return this.ReturnError(tb, StringTable.GetString("AddDownload.PathTooLong"));
                }
                catch (NotSupportedException)
                {
                    return this.ReturnError(tb, StringTable.GetString("AddDownload.FileNameWrongSymbol"));
                }
            }

            return true;
        }

        /// <summary>
        /// Always returns false, so callers can write "return ReturnError(...)".
        /// </summary>
        private bool ReturnError(Control control, string error)
        {
            errorProvider.SetError(control, error);
            return false;
        }

        /// <summary>
        /// Attempts to focus the <see cref="GeneralPropertiesControl.linkTextBox"/>.
        /// </summary>
        public void FocusLinkTextBox()
        {
            this.linkTextBox.Focus();
        }

        /// <summary>
        /// Raises the <see cref="BuildLinkList"/> event.
        /// </summary>
        private void OnBuildLinkList()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null call.
            EventHandler handler = this.BuildLinkList;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="UpdateLinkList"/> event.
        /// </summary>
        /// <param name="e">The <see cref="UpdateLinksEventArgs"/> instance containing the event data.</param>
        private void OnUpdateLinkList(UpdateLinksEventArgs e)
        {
            EventHandler<UpdateLinksEventArgs> handler = this.UpdateLinkList;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="AddEmptyDownload"/> event.
        /// </summary>
        private void OnAddEmptyDownload()
        {
            EventHandler handler = this.AddEmptyDownload;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="UpdateLink"/> event.
        /// </summary>
        private void OnUpdateLink()
        {
            EventHandler handler = this.UpdateLink;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="HostRecognized"/> event.
        /// </summary>
        private void OnHostRecognized(HostEventArgs e)
        {
            EventHandler<HostEventArgs> handler = this.HostRecognized;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region Properties (8) 

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GeneralPropertiesControl"/>
        /// object is active.
        /// </summary>
        /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
        public bool LimitedMode
        {
            get { return this.linkTextBox.ReadOnly; }
            set
            {
                this.userNameTextBox.ReadOnly =
                this.passwordTextBox.ReadOnly =
                this.renameTextBox.ReadOnly =
                this.folderTextBox.ReadOnly =
                this.linkTextBox.ReadOnly = value;
                // A read-only TextBox changes its back colour. The placeholder copies the box's
                // new colour so it still blends in.
                this.emptyRenameLabel.BackColor = renameTextBox.BackColor;
                this.folderButton.Enabled =
                this.credentialsCheckBox.Enabled =
                this.adapterCombo.Enabled = !value;
            }
        }

        /// <summary>
        /// Gets or sets the download path.
        /// </summary>
        /// <value>The download path.</value>
        public string DownloadPath
        {
            get { return this.folderTextBox.Text; }
            set { this.folderTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        /// <value>The link.</value>
        public string Link
        {
            get { return this.linkTextBox.Text; }
            set { this.linkTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the new name.
        /// </summary>
        /// <value>The new name.</value>
        public string NewName
        {
            get { return this.renameTextBox.Text; }
            set { this.renameTextBox.Text = value; }
        }

        /// <summary>
        /// Gets or sets the adapter.
        /// </summary>
        /// <value>The adapter.</value>
        public string Adapter
        {
            get { return ((IconListEntry)this.adapterCombo.SelectedItem)?.Value.ToString(); }
            set
            {
                // The list is filled on demand when this is set before any link analysis has run.
                if (adapterCombo.Items.Count == 0)
                {
                    this.CheckCurrentAdapter();
                }

                // The loop does not stop at a match. If keys repeat, the last match is selected;
                // if none match, the selection is left as it was.
                for (int i = 0; i < this.adapterCombo.Items.Count; i++)
                {
                    IconListEntry item = this.adapterCombo.Items[i] as IconListEntry;

                    // Each entry's Value must be a string or null, otherwise the cast throws.
                    if (item != null && (string)item.Value == value)
                    {
                        this.adapterCombo.SelectedIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public Credentials Credentials
        {
            get
            {
                // Returns null unless the box is ticked and a user name is given. The password may
                // be empty.
                if (this.credentialsCheckBox.Checked && !string.IsNullOrEmpty(this.userNameTextBox.Text))
                {
                    return new Credentials(this.userNameTextBox.Text, this.passwordTextBox.Text);
                }
                
                return null;
            }

            set
            {
                // Ticking or unticking here also enables or disables the boxes through
                // CheckedChanged. When unticked, the old text in the boxes is left in place.
                this.credentialsCheckBox.Checked = (value != null && !string.IsNullOrEmpty(value.UserName));

                if (this.credentialsCheckBox.Checked)
                {
                    // The check above uses UserName, but the box receives FullUserName.
                    this.userNameTextBox.Text = value.FullUserName;
                    this.passwordTextBox.Text = value.Password;
                }
            }
        }

        /// <summary>
        /// Caption that should appear on label.
        /// </summary>
        public string LinksCaption
        {
            get { return this.linkLabel.Text; }
            set { this.linkLabel.Text = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to disable automatic update or not.
        /// Set it to true until dialog has finished initialization.
        /// </summary>
        /// <value>
        /// <c>true</c> if to disable auto update; otherwise, <c>false</c>.
        /// </value>
        public bool DisableAutoUpdate { get; set; }

        /// <summary>
        /// Gets the URL analyzer.
        /// </summary>
        /// <value>The URL analyzer.</value>
        public UrlAnalyzer UrlAnalyzer { get; private set; }

        #endregion Properties 

        private void GeneralPropertiesControl_Load(object sender, EventArgs e)
        {
            // Every panel control whose text is non-empty at Load has that text used as a
            // string-table key and replaced with the result. This includes text boxes filled
            // before Load and the "..." button.
            foreach (Control c in this.panel.Controls)
            {
                if (!string.IsNullOrEmpty(c.Text))
                {
                    c.Text = StringTable.GetString(c.Text);
                }
            }
        }
    }

    /// <summary>
    /// Represents event that are used to pass potential list of links to the UI.
    /// </summary>
    public sealed class UpdateLinksEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateLinksEventArgs"/> class.
        /// </summary>
        /// <param name="properties">The list properties to download.</param>
        public UpdateLinksEventArgs(List<DownloadProperties> properties)
        {
            // The caller's list is stored as is, not copied.
            this.Properties = properties;
        }

        /// <summary>
        /// Gets the list of properties to download.
        /// </summary>
        /// <value>List of <see cref="DownloadProperties"/> objects.</value>
        public List<DownloadProperties> Properties { get; private set; }
    }
}
