/*
 * Lets the user set up one or more downloads before they are added: a list of links on the left,
 * and the chosen link's general control and option tabs beside it. Downloads come from the
 * clipboard text run through a UrlAnalyzer, from passed-in properties, from AddDownload calls, or
 * as one empty download created on load. Each download gets its own GeneralPropertiesControl, kept
 * in PropertyControls. The links list sets CurrentDownload, and moving to another link is allowed
 * only after the current control validates. The disableAutoUpdate flag mutes the selection and
 * link-list handlers while the list is changed in code. On OK, each control's values are written
 * back to its download.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Network;
using DWLManager.DownloadManager.Network;
using DWLManager.DownloadManager.Network.ObjectModel;
using DWLManager.HostManager.Configuration;
using DWLManager.Startup.Resources;

namespace DWLManager.DownloadManager.Presentation
{
    /// <summary>
    /// The rows of linksList and the entries of _downloads share one order, so row i always stands
    /// for _downloads[i]; most methods here rely on that mapping.
    /// </summary>
    public class ConfigureDownloadDialog : Form
    {
        /// <summary>
        /// While true, linksList_SelectedIndexChanged and UpdateLinkList return without acting, so
        /// code can change list items or the selection without those handlers running.
        /// </summary>
        private bool disableAutoUpdate;
        /// <summary>
        /// Built with true only for the clipboard and initial downloads; InitializeDownloads then
        /// replaces it with a false instance, which Load and AddDownload(Uri) use.
        /// </summary>
        private UrlAnalyzer analyzer;
        private List<DownloadProperties> _downloads;

        private System.ComponentModel.IContainer components = null;
        private Button acceptButton;
        private Button cancelButton;
        private TabControl tabControl;
        private TabPage GeneralTabPage;
        private Label linksLabel;
        private ListBox linksList;
        private Panel propPanel;
        private CheckBox applyAllCheckBox;

        public ConfigureDownloadDialog() : this(true)
        {
        }

        public ConfigureDownloadDialog(bool processClipboard)
        {
            InitializeDownloads(processClipboard, null);
        }

        /// <summary>
        /// Takes the given downloads only; the clipboard is not read.
        /// </summary>
        public ConfigureDownloadDialog(IEnumerable<DownloadProperties> properties)
        {
            InitializeDownloads(false, properties);
        }

        private void InitializeDownloads(bool processClipboard, IEnumerable<DownloadProperties> properties)
        {
            // Must run first: SingleLinkMode below moves and hides designer controls, which have
            // to exist by then.
            InitializeComponent();
            _downloads = new List<DownloadProperties>();
            analyzer = new UrlAnalyzer(true);

            if (processClipboard)
            {
                String linkText = Clipboard.GetText();
                // Every download the analyzer finds in the clipboard text is appended ahead of any
                // passed-in properties.
                AnalysisResult result = analyzer.AnalyzeInput(new CurrentData() { InputValue = linkText });
                if (result.Downloads != null)
                {
                    foreach (DownloadProperties p in result.Downloads)
                    {
                        this.AddDownload(p);
                    }
                }
            }

            if (properties != null && properties.Count() > 0)
            {
                analyzer.InitializeDownloads(properties);
                _downloads.AddRange(properties);
            }

            // _singleLinkMode is still false here, so true shrinks the layout once and false only
            // sets the list's visibility; zero or one download counts as single.
            this.SingleLinkMode = _downloads.Count < 2;

            analyzer = new UrlAnalyzer(false);
            
            // Starts empty; AddPropertyPages fills it lazily, one control per download when that
            // download is first shown.
            this.PropertyControls = new Dictionary<DownloadProperties, GeneralPropertiesControl>();
            this.Renderer = new OptionPageRenderer() { SkipHeader = true };
        }

        /// <summary>
        /// If there is no owner or the owner is hidden, the dialog centers on the screen instead of
        /// on its parent as the designer sets; the owner is cast to Control to read Visible.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            if (owner == null || !((Control)owner).Visible)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
            }

            return base.ShowDialog(owner);
        }

        /// <summary>
        /// Guarantees at least one download and a CurrentDownload before any page is built, since
        /// AddPropertyPages, BuildLinkList and Validate all index PropertyControls by downloads.
        /// </summary>
        private void ConfigureDownloadDialog_Load(Object sender, EventArgs e)
        {
            if (_downloads.Count == 0)
            {
                this.CurrentDownload = new DownloadProperties();
                analyzer.InitializeDownload(this.CurrentDownload, null, null);
                _downloads.Add(this.CurrentDownload);
            }

            if (this.CurrentDownload == null)
            {
                this.CurrentDownload = _downloads[0];
            }

            this.AddPropertyPages(this.CurrentDownload);

            this.BuildLinkList();

            // The list is filled by BuildLinkList, so the first link can be selected only after it.
            if (linksList.Items.Count > 0)
            {
                // This raises linksList_SelectedIndexChanged, which validates the current control
                // and then rebuilds the pages for row 0.
                linksList.SelectedIndex = 0;
            }

            // The designer Text values are string-table keys such as "AddDownload.Title"; here
            // they are replaced with the looked-up strings.
            this.Text = StringTable.GetString(this.Text);
            this.acceptButton.Text = StringTable.GetString(this.acceptButton.Text);
            this.cancelButton.Text = StringTable.GetString(this.cancelButton.Text);
            this.applyAllCheckBox.Text = StringTable.GetString(this.applyAllCheckBox.Text);
            this.GeneralTabPage.Text = StringTable.GetString(this.GeneralTabPage.Text);
            this.linksLabel.Text = StringTable.GetString(this.linksLabel.Text);
        }

        /// <summary>
        /// Reuses the download's cached control or creates and fills one, puts it into propPanel as
        /// the only child, and then renders the settings, protocol and proxy option tabs for that
        /// download.
        /// </summary>
        private void AddPropertyPages(DownloadProperties properties)
        {
            // Obtener o crear control de general
            GeneralPropertiesControl propControl;
            if (!this.PropertyControls.TryGetValue(properties, out propControl))
            {
                // Obtener instancia
                propControl = new GeneralPropertiesControl()
                {
                    DisableAutoUpdate = (this.disableAutoUpdate = true),
                    LimitedMode = this.LimitedMode
                };
                // The control raises these events as the user edits it; the dialog answers each by
                // redrawing the list, swapping in a set of downloads, adding an empty download,
                // retitling the selected row or merging host options.
                propControl.BuildLinkList += delegate
                {
                    this.BuildLinkList();
                };
                propControl.UpdateLinkList += delegate(object o, UpdateLinksEventArgs e)
                {
                    this.UpdateLinkList(e.Properties);
                };
                propControl.AddEmptyDownload += delegate
                {
                    this.AddEmptyDownload();
                };
                propControl.UpdateLink += delegate
                {
                    this.UpdateLink();
                };
                propControl.HostRecognized += delegate(object o, HostEventArgs e)
                {
                    this.ProcessHost(e.Host);
                };

                // Establecer propiedades y poblar control
                propControl.Link = properties.Url != null ? properties.Url.ToString() : String.Empty;
                // disableAutoUpdate is true while these setters run (it was set above), so a
                // link-list event raised by filling the control is ignored; it is cleared below
                // once the control is stored.
                propControl.DownloadPath = properties.GeneralOptions.DownloadPath;
                propControl.NewName = properties.NewName;
                propControl.Adapter = properties.Adapter;
                propControl.Credentials = propControl.Credentials ?? properties.Credentials;
                // Picked from SingleLinkMode at the time the control is created and not updated
                // later.
                propControl.LinksCaption = !this.SingleLinkMode ? 
                        StringTable.GetString("AddDownload.Details") : 
                        StringTable.GetString("AddDownload.Link");

                // Añadir página
                this.PropertyControls.Add(properties, propControl);
                propControl.DisableAutoUpdate = (this.disableAutoUpdate = false);
            }

            if (this.propPanel.Controls.Count > 0) this.propPanel.Controls.Clear();
            this.propPanel.Controls.Add(propControl);

            // Propiedades Generales
            this.AddPage(properties.GeneralOptions, StringTable.GetString("AddDownload.Settings"));

            // Propiedades de Protocolos
            foreach (Options configurable in properties.ProtocolOptions)
            {
                // The tab title is the protocol options type's OptionsAttribute ShortName, looked
                // up in the string table.
                OptionsAttribute attrib = OptionsAttribute.GetAttribute(configurable.GetType());
                this.AddPage(configurable, StringTable.GetString(attrib.ShortName));
            }

            // Propiedades de Proxy
            this.AddPage(properties.Proxy, StringTable.GetString("AddDownload.ProxySettings"));
        }

        /// <summary>
        /// Runs when the current control recognizes a host; it merges the host's general options
        /// and, by matching type, its protocol options into the editors of the current download.
        /// First throws if the host has no options object of a matching type.
        /// </summary>
        private void ProcessHost(Host host)
        {
            this.CompareControls(CurrentDownload.GeneralOptions, host.GeneralOptions);
            foreach (Options opt in this.CurrentDownload.ProtocolOptions)
            {
                this.CompareControls(opt, host.ProtocolOptions.First(o => o.GetType() == opt.GetType()));
            }
        }

        /// <summary>
        /// Walks the IEditor controls on the rendered page for options, skipping DownloadPath.
        /// Example: an int property at 0 whose editor also shows 0 is kept; the same property at 5
        /// gets the host's value; a non-null reference-type value is always replaced by the host's
        /// value.
        /// </summary>
        private void CompareControls(Options options, Options hostOptions)
        {
            Control cont = Renderer.QueryOptions(options);
            if (cont != null)
            {
                foreach (Control c in cont.Controls)
                {
                    if (c is IEditor && ((IEditor)c).RelatedProperty.Name != "DownloadPath")
                    {
                        IEditor e = (IEditor)c;
                        Object val = e.RelatedProperty.GetValue(options, null);
                        Boolean keepsValue = e.Value != null && e.Value.Equals(val) && IsEmpty(e.RelatedProperty.PropertyType, val);
                        if (!keepsValue)
                        {
                            e.Value = e.RelatedProperty.GetValue(hostOptions, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Null counts as empty; a value type is empty when it equals its default, made by
        /// Activator, so 0 or false is empty; any other reference value is not.
        /// </summary>
        private Boolean IsEmpty(Type type, Object val)
        {
            if (val != null)
            {
                if (type.IsValueType) return Activator.CreateInstance(type).Equals(val);
                else return false;
            }
            else return true;
        }

        private void UpdateLink()
        {
            // Guarded so that replacing the row's text does not run the selection handler.
            this.disableAutoUpdate = true;
            if (this.linksList.SelectedIndex != -1 && this.PropertyControls.ContainsKey(this.CurrentDownload))
            {
                this.linksList.Items[this.linksList.SelectedIndex] = 
                    this.CompileDownloadDisplay(this.PropertyControls[this.CurrentDownload].Link);
            }
            this.disableAutoUpdate = false;
        }

        /// <summary>
        /// Tabs are matched by their translated title; an existing tab is cleared and reused, so
        /// showing another download replaces the content of a tab instead of adding a duplicate.
        /// </summary>
        private void AddPage(Options options, String name)
        {
            // Verificar si el TabPage existe
            TabPage addTo = null;
            foreach (TabPage p in this.tabControl.TabPages)
            {
                if (p.Text == name)
                {
                    addTo = p;
                    addTo.Controls.Clear();
                }
            }

            // Si el TabPage no existe, crear uno nuevo
            if (addTo == null)
            {
                addTo = new TabPage();
                addTo.Padding = new Padding(10, 3, 10, 10);
                addTo.BackColor = Color.Transparent;
                addTo.Text = name;
                addTo.UseVisualStyleBackColor = true;

                // Añadir a la interfaz
                this.tabControl.TabPages.Add(addTo);
            }

            // Crear y posicionar la vista
            Control viewControl = Renderer.RenderOptions(options, "DownloadPath");

            addTo.Controls.Add(viewControl);
        }

        /// <summary>
        /// Rebuilds every row from Downloads in order and then restores the old selected index,
        /// under the guard. A download without a Url must already have a control in
        /// PropertyControls, because its row text is taken from that control's Link or falls back
        /// to the "AddDownload.Empty" string.
        /// </summary>
        private void BuildLinkList()
        {
            Int32 selected = this.linksList.SelectedIndex;
            this.disableAutoUpdate = true;
            this.linksList.Items.Clear();
            foreach (DownloadProperties properties in this.Downloads)
            {
                this.linksList.Items.Add(
                    properties.Url != null ?
                    this.CompileDownloadDisplay(properties.Url.ToString()) :
                    (!String.IsNullOrEmpty(this.PropertyControls[properties].Link) ?
                    this.CompileDownloadDisplay(this.PropertyControls[properties].Link) :
                    StringTable.GetString("AddDownload.Empty"))
                    );
            }
            this.linksList.SelectedIndex = selected;
            this.disableAutoUpdate = false;
        }

        private String CompileDownloadDisplay(String link)
        {
            Uri linkUri;
            if (Uri.TryCreate(link, UriKind.Absolute, out linkUri))
            {
                String display = linkUri.ToString();
                if (linkUri.LocalPath.Length > 1)
                {
                    String tester = String.Empty;
                    display = linkUri.LocalPath.LastIndexOf("/") == -1 ?
                        linkUri.LocalPath :
                        ((tester = linkUri.LocalPath.Substring(linkUri.LocalPath.LastIndexOf("/") + 1)).Length > 1 ?
                        tester :
                        linkUri.LocalPath);
                }
                return display;
            }
            return link;
        }

        private void AddEmptyDownload()
        {
            // As when another link is selected, an invalid current download keeps the focus.
            if (!this.Validate()) return;

            DownloadProperties prop = new DownloadProperties();
            
            // The new download is initialized through the current control's own UrlAnalyzer, not
            // the dialog's.
            this.PropertyControls[CurrentDownload].UrlAnalyzer.InitializeDownload(
                prop,
                null,
                null);

            _downloads.Add(prop);
            // Must come before BuildLinkList, which reads PropertyControls for this download
            // because it has no Url yet.
            AddPropertyPages(prop);
            BuildLinkList();

            // Selecting the new last item runs linksList_SelectedIndexChanged. It switches
            // CurrentDownload to the new item, since the current one validated above.
            linksList.SelectedIndex = linksList.Items.Count - 1;

            // Activar la caja de enlaces
            this.PropertyControls[CurrentDownload].FocusLinkTextBox();

            // There are now at least two downloads, so this switches to multi-link mode; from one
            // download the layout grows by the list and label height plus 10.
            this.SingleLinkMode = _downloads.Count == 1;
        }

        /// <summary>
        /// Replaces the current download with the downloads reported by the control, which are
        /// appended at the end of the list, and then selects the last of them.
        /// </summary>
        private void UpdateLinkList(List<DownloadProperties> downs)
        {
            if (!disableAutoUpdate)
            {
                this._downloads.Remove(CurrentDownload);

                this._downloads.AddRange(downs);

                this.BuildLinkList();

                this.PropertyControls[CurrentDownload].DisableAutoUpdate = false;

                // Several links show the list, so each of them can be selected.
                this.SingleLinkMode = _downloads.Count == 1;
                this.linksList.SelectedIndex = linksList.Items.Count - 1;
            }
        }

        private void ConfigureDownloadDialog_FormClosing(Object sender, FormClosingEventArgs e)
        {
            // On OK an invalid current download cancels the close; a valid one applies each
            // control to its download, and then the current settings to all downloads when asked,
            // so that nothing overwrites the copies. Cancel closes without applying anything.
            if (this.DialogResult == DialogResult.OK && CurrentDownload != null && this.Validate())
            {
                this.ApplyChanges();
                if (this.applyAllCheckBox.Checked) this.ApplyCurrentSettingsForAll();
            }
            else if (this.DialogResult == DialogResult.OK)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes every cached control's link, name, credentials, adapter and path into its
        /// download first, so Url is set before the adapter lookup below uses it;
        /// Renderer.ApplyChanges then commits the option pages.
        /// </summary>
        private void ApplyChanges()
        {
            foreach (DownloadProperties p in this.PropertyControls.Keys)
            {
                GeneralPropertiesControl gp = this.PropertyControls[p];
                p.Url = new Uri(gp.Link);
                p.NewName = gp.NewName;
                p.Credentials = gp.Credentials;
                p.Adapter = gp.Adapter;
                p.GeneralOptions.DownloadPath = gp.DownloadPath;
            }

            foreach (DownloadProperties prop in Downloads)
            {
                if (String.IsNullOrEmpty(prop.Adapter))
                    prop.Adapter = DownloadAdapterManager.ObtainAdaptersInformation(prop.Url).First().Key;
            }

            Renderer.ApplyChanges();
        }

        private void ReadDownload(DownloadProperties properties)
        {
            AddPropertyPages(properties);
        }

        /// <summary>
        /// A cleared selection or an invalid current control puts the selection back on the current
        /// download's row, under the guard; otherwise the chosen row becomes CurrentDownload and
        /// its pages are rebuilt.
        /// </summary>
        private void linksList_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (this.disableAutoUpdate) return;

            if (
                linksList.SelectedIndex == -1 ||
                (this.CurrentDownload != null && !this.Validate())
                )
            {
                for (int i = 0; i < linksList.Items.Count; i++)
                {
                    if (_downloads[i] == this.CurrentDownload)
                    {
                        this.disableAutoUpdate = true;
                        linksList.SelectedIndex = i;
                        this.disableAutoUpdate = false;
                    }
                }
            }
            else
            {
                this.CurrentDownload = _downloads[linksList.SelectedIndex];
                ReadDownload(CurrentDownload);
            }
        }

        /// <summary>
        /// Within this class, Validate() resolves to this method instead of the inherited
        /// ContainerControl.Validate. On failure it moves to the first tab, which holds the link
        /// control.
        /// </summary>
        private Boolean Validate()
        {
            Boolean isValid = this.PropertyControls[this.CurrentDownload].IsValid();
            if (!isValid) this.tabControl.SelectedIndex = 0;
            return isValid;
        }

        private void cancelButton_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Copies the current download's credentials, download path and every editor value on its
        /// rendered general and protocol pages onto each download, the current one included. First
        /// throws if a download lacks a protocol options type that the current one has.
        /// </summary>
        private void ApplyCurrentSettingsForAll()
        {
            if (!this.PropertyControls[this.CurrentDownload].IsValid()) return;

            foreach (DownloadProperties properties in this.Downloads)
            {
                // Each download gets its own Credentials instance rather than a shared one; without
                // credentials on the current control, none are set.
                var credentials = this.PropertyControls[CurrentDownload].Credentials;
                properties.Credentials = credentials == null ? null : new Credentials(
                    credentials.FullUserName,
                    credentials.Password);
                properties.GeneralOptions.DownloadPath =
                    this.PropertyControls[CurrentDownload].DownloadPath;

                this.GroupSetProperties(
                    Renderer.QueryOptions(CurrentDownload.GeneralOptions),
                    properties.GeneralOptions);

                foreach (Options o in CurrentDownload.ProtocolOptions)
                {
                    Options localOpt = properties.ProtocolOptions.First(
                        opt => opt.GetType() == o.GetType());
                    this.GroupSetProperties(
                        Renderer.QueryOptions(o),
                        localOpt);
                }
            }
        }

        /// <summary>
        /// Each IEditor child of source sets its property on target through reflection; other
        /// controls are ignored.
        /// </summary>
        private void GroupSetProperties(Control source, Options target)
        {
            foreach (Control c in source.Controls)
            {
                if (c is IEditor)
                {
                    IEditor editor = (IEditor)c;
                    editor.RelatedProperty.SetValue(target, editor.Value, null);
                }
            }
        }

        /// <summary>
        /// Kept as the inverse of linksList.Enabled; a control reads it only when it is created, so
        /// later changes do not reach controls that already exist.
        /// </summary>
        public Boolean LimitedMode
        {
            get { return !this.linksList.Enabled; }
            set { this.linksList.Enabled = !value; }
        }
        #region Public Properties

        /// <summary>
        /// Gets the number of downloads currently stored.
        /// </summary>
        public Int32 DownloadCount
        {
            get
            {
                return _downloads.Count;
            }
        }
        
        /// <summary>
        /// The layout moves only when the mode actually changes: the General tab's controls, both
        /// buttons, the tab control and the form shift by the list height plus the label height
        /// plus 10 (69 + 13 + 10 = 92 with the designer sizes). The apply-all checkbox is only
        /// hidden, not moved.
        /// </summary>
        public Boolean SingleLinkMode
        {
            get { return this._singleLinkMode; }
            set
            {
                if (value && !_singleLinkMode)
                {
                    foreach (Control c in this.GeneralTabPage.Controls)
                    {
                        c.Top = c.Top - (linksList.Height + linksLabel.Height + 10);
                    }

                    this.cancelButton.Top = this.acceptButton.Top = this.acceptButton.Top - (linksList.Height + linksLabel.Height + 10);
                    this.tabControl.Height -= linksList.Height + linksLabel.Height + 10;
                    this.Height -= linksList.Height + linksLabel.Height + 10;
                }
                else if (!value && _singleLinkMode)
                {
                    foreach (Control c in this.GeneralTabPage.Controls)
                    {
                        c.Top = c.Top + (linksList.Height + linksLabel.Height + 10);
                    }

                    this.cancelButton.Top = this.acceptButton.Top = this.acceptButton.Top + (linksList.Height + linksLabel.Height + 10);
                    this.tabControl.Height += linksList.Height + linksLabel.Height + 10;
                    this.Height += linksList.Height + linksLabel.Height + 10;
                }
                this.applyAllCheckBox.Visible = this.linksList.Visible = this.linksLabel.Visible = !value;
                this._singleLinkMode = value;
            }
        }

        /// <summary>
        /// The download whose control is in propPanel; Validate, ProcessHost, UpdateLinkList and
        /// the apply methods all act on it.
        /// </summary>
        protected DownloadProperties CurrentDownload
        {
            get;
            private set;
        }

        private Boolean _singleLinkMode;

        /// <summary>
        /// Gets the collection of downloads for all tabs.
        /// </summary>
        internal IEnumerable<DownloadProperties> Downloads
        {
            get
            {
                return this._downloads;
            }
        }

        internal OptionPageRenderer Renderer { get; private set; }

        /// <summary>
        /// Controls are kept after their download is deselected, so edits survive switching links
        /// until ApplyChanges reads them on OK.
        /// </summary>
        internal Dictionary<DownloadProperties, GeneralPropertiesControl> PropertyControls { get; private set; }

        #endregion

        /// <summary>
        /// Initialized by the analyzer that is current at the time of the call; the list rows are
        /// built from _downloads when the dialog loads.
        /// </summary>
        public void AddDownload(Uri uri)
        {
            DownloadProperties properties = new DownloadProperties();
            this.analyzer.InitializeDownload(properties, null, uri);
            this._downloads.Add(properties);
        }

        /// <summary>
        /// Stored as given, without analyzer initialization.
        /// </summary>
        public void AddDownload(DownloadProperties properties)
        {
            this._downloads.Add(properties);
        }

        /// <summary>
        /// Lazily walks the live list, so changing _downloads during the enumeration makes List
        /// throw InvalidOperationException.
        /// </summary>
        public IEnumerable<DownloadProperties> EnumerateDownloads()
        {
            foreach (DownloadProperties properties in this._downloads)
            {
                yield return properties;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Text values set here are string-table keys that Load translates. The accept button
        /// returns OK, which routes closing through the validation in FormClosing; the cancel
        /// button sets CausesValidation to false.
        /// </summary>
        private void InitializeComponent()
        {
            this.acceptButton = new Button();
            this.cancelButton = new Button();
            this.GeneralTabPage = new TabPage();
            this.propPanel = new Panel();
            this.linksLabel = new Label();
            this.linksList = new ListBox();
            this.tabControl = new TabControl();
            this.applyAllCheckBox = new CheckBox();
            this.GeneralTabPage.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // acceptButton
            // 
            this.acceptButton.DialogResult = DialogResult.OK;
            this.acceptButton.Location = new Point(290, 448);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new Size(75, 23);
            this.acceptButton.TabIndex = 100;
            this.acceptButton.Text = "AddDownload.AcceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.CausesValidation = false;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(378, 448);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.TabIndex = 101;
            this.cancelButton.Text = "AddDownload.CancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // GeneralTabPage
            // 
            this.GeneralTabPage.Controls.Add(this.propPanel);
            this.GeneralTabPage.Controls.Add(this.linksLabel);
            this.GeneralTabPage.Controls.Add(this.linksList);
            this.GeneralTabPage.Location = new Point(4, 22);
            this.GeneralTabPage.Name = "GeneralTabPage";
            this.GeneralTabPage.Padding = new Padding(3);
            this.GeneralTabPage.Size = new Size(434, 392);
            this.GeneralTabPage.TabIndex = 0;
            this.GeneralTabPage.Text = "AddDownload.GeneralPage";
            this.GeneralTabPage.UseVisualStyleBackColor = true;
            // 
            // propPanel
            // 
            this.propPanel.Location = new Point(15, 106);
            this.propPanel.Name = "propPanel";
            this.propPanel.Size = new Size(402, 280);
            this.propPanel.TabIndex = 2;
            // 
            // linksLabel
            // 
            this.linksLabel.AutoSize = true;
            this.linksLabel.Location = new Point(12, 15);
            this.linksLabel.Name = "linksLabel";
            this.linksLabel.Size = new Size(102, 13);
            this.linksLabel.TabIndex = 0;
            this.linksLabel.Text = "AddDownload.Links";
            // 
            // linksList
            // 
            this.linksList.FormattingEnabled = true;
            this.linksList.Location = new Point(15, 31);
            this.linksList.Name = "linksList";
            this.linksList.Size = new Size(402, 69);
            this.linksList.TabIndex = 1;
            this.linksList.SelectedIndexChanged += new EventHandler(this.linksList_SelectedIndexChanged);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.GeneralTabPage);
            this.tabControl.Location = new Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(442, 418);
            this.tabControl.TabIndex = 30;
            // 
            // applyAllCheckBox
            // 
            this.applyAllCheckBox.AutoSize = true;
            this.applyAllCheckBox.Location = new Point(12, 434);
            this.applyAllCheckBox.Name = "applyAllCheckBox";
            this.applyAllCheckBox.Size = new Size(160, 17);
            this.applyAllCheckBox.TabIndex = 102;
            this.applyAllCheckBox.Text = "AddDownload.ApplySettings";
            this.applyAllCheckBox.UseVisualStyleBackColor = true;
            // 
            // ConfigureDownloadDialog
            // 
            this.AcceptButton = this.acceptButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(466, 479);
            this.Controls.Add(this.applyAllCheckBox);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.acceptButton);
            this.Controls.Add(this.cancelButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigureDownloadDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "AddDownload.Title";
            this.TopMost = true;
            this.Load += new EventHandler(this.ConfigureDownloadDialog_Load);
            this.FormClosing += new FormClosingEventHandler(this.ConfigureDownloadDialog_FormClosing);
            this.GeneralTabPage.ResumeLayout(false);
            this.GeneralTabPage.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
