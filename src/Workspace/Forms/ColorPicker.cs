using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor for colours: a swatch showing the colour and a button opening a colour dialog.
    /// </summary>
    public class ColorPicker : UserControl, IEditor
    {
        /// <summary>
        /// The colour last assigned through <see cref="Value"/>.
        /// </summary>
        private Color originalValue;

        /// <summary>
        /// The selected colour.
        /// </summary>
        private Color color;

        /// <summary>
        /// Shows the selected colour.
        /// </summary>
        private Panel swatch;

        /// <summary>
        /// Opens the colour dialog.
        /// </summary>
        private Button chooseButton;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPicker"/> class.
        /// </summary>
        public ColorPicker()
        {
            this.swatch = new Panel();
            this.swatch.BorderStyle = BorderStyle.FixedSingle;
            this.swatch.Dock = DockStyle.Fill;
            this.swatch.Cursor = Cursors.Hand;
            this.swatch.Click += (o, e) => this.ChooseColor();

            this.chooseButton = new Button();
            this.chooseButton.Dock = DockStyle.Right;
            this.chooseButton.Text = "...";
            this.chooseButton.Width = 27;
            this.chooseButton.UseVisualStyleBackColor = true;
            this.chooseButton.Click += (o, e) => this.ChooseColor();

            // The filled control is added first so the docked button takes its place before it.
            this.Controls.Add(this.swatch);
            this.Controls.Add(this.chooseButton);
            this.Size = new Size(150, 23);
        }

        /// <summary>
        /// Raised when the user chooses a colour.
        /// </summary>
        public event EventHandler<EditorEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the selected <see cref="Color"/>.
        /// </summary>
        public object Value
        {
            get
            {
                return this.color;
            }

            set
            {
                this.originalValue = value is Color ? (Color)value : Color.Empty;
                this.SetColor(this.originalValue);
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the colour differs from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return this.color != this.originalValue; }
        }

        /// <summary>
        /// A colour picker has no standard values.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public void SetStandardValues(object value)
        {
        }

        /// <summary>
        /// Shows the colour dialog and takes the chosen colour.
        /// </summary>
        private void ChooseColor()
        {
            using (var dialog = new ColorDialog())
            {
                dialog.Color = this.color;
                dialog.FullOpen = true;

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.SetColor(dialog.Color);

                    var handler = this.ValueChanged;
                    if (handler != null)
                    {
                        handler(this, new EditorEventArgs(this.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Stores the colour and shows it in the swatch.
        /// </summary>
        private void SetColor(Color value)
        {
            this.color = value;
            this.swatch.BackColor = value;
        }
    }
}
