using System;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor for string values.
    /// </summary>
    public class TextEditor : TextBox, IEditor
    {
        /// <summary>
        /// The text last assigned through <see cref="Value"/>.
        /// </summary>
        private string originalValue = string.Empty;

        /// <summary>
        /// Raised when the text changes.
        /// </summary>
        public event EventHandler<EditorEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the text as the value.
        /// </summary>
        public object Value
        {
            get
            {
                return this.Text;
            }

            set
            {
                this.originalValue = Convert.ToString(value);
                this.Text = this.originalValue;
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the text differs from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return this.Text != this.originalValue; }
        }

        /// <summary>
        /// A text box has no standard values.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public void SetStandardValues(object value)
        {
        }

        /// <summary>
        /// Raises <see cref="ValueChanged"/> when the text changes.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            var handler = this.ValueChanged;
            if (handler != null)
            {
                handler(this, new EditorEventArgs(this.Value));
            }
        }
    }
}
