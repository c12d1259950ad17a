using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor for folder paths: a text box and a button opening a folder browser.
    /// </summary>
    public class FolderPicker : UserControl, IEditor
    {
        /// <summary>
        /// The path last assigned through <see cref="Value"/>.
        /// </summary>
        private string originalValue = string.Empty;

        /// <summary>
        /// Holds the path.
        /// </summary>
        private TextBox pathTextBox;

        /// <summary>
        /// Opens the folder browser.
        /// </summary>
        private Button browseButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderPicker"/> class.
        /// </summary>
        public FolderPicker()
        {
            this.pathTextBox = new TextBox();
            this.pathTextBox.Dock = DockStyle.Fill;
            this.pathTextBox.TextChanged += (o, e) => this.OnValueChanged();

            this.browseButton = new Button();
            this.browseButton.Dock = DockStyle.Right;
            this.browseButton.Text = "...";
            this.browseButton.Width = 27;
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += (o, e) => this.Browse();

            // The filled control is added first so the docked button takes its place before it.
            this.Controls.Add(this.pathTextBox);
            this.Controls.Add(this.browseButton);
            this.Size = new Size(150, 23);
        }

        /// <summary>
        /// Raised when the path changes.
        /// </summary>
        public event EventHandler<EditorEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public object Value
        {
            get
            {
                return this.pathTextBox.Text;
            }

            set
            {
                this.originalValue = Convert.ToString(value);
                this.pathTextBox.Text = this.originalValue;
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the path differs from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return this.pathTextBox.Text != this.originalValue; }
        }

        /// <summary>
        /// A folder picker has no standard values.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public void SetStandardValues(object value)
        {
        }

        /// <summary>
        /// Shows the folder browser and takes the chosen folder.
        /// </summary>
        private void Browse()
        {
            string path = this.ChoosePath(this.pathTextBox.Text);
            if (path != null)
            {
                this.pathTextBox.Text = path;
            }
        }

        /// <summary>
        /// Asks for a folder, starting at the current path; null when the user cancels.
        /// </summary>
        protected virtual string ChoosePath(string current)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = current;
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.SelectedPath : null;
            }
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
