using System;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor for non-negative <see cref="int"/> and <see cref="long"/> values.
    /// </summary>
    public class IntEditor : NumericUpDown, IEditor
    {
        /// <summary>
        /// The number last assigned through <see cref="IEditor.Value"/>.
        /// </summary>
        private decimal originalValue;

        /// <summary>
        /// Handlers of <see cref="IEditor.ValueChanged"/>.
        /// </summary>
        private EventHandler<EditorEventArgs> editorValueChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntEditor"/> class.
        /// </summary>
        public IntEditor()
        {
            this.Minimum = 0;
            this.Maximum = int.MaxValue;
        }

        /// <summary>
        /// Raised when the number changes.
        /// </summary>
        event EventHandler<EditorEventArgs> IEditor.ValueChanged
        {
            add { this.editorValueChanged += value; }
            remove { this.editorValueChanged -= value; }
        }

        /// <summary>
        /// Gets or sets the number, as a <see cref="long"/> when the related property is one, otherwise as an <see cref="int"/>.
        /// </summary>
        object IEditor.Value
        {
            get
            {
                return this.IsLong ? (object)(long)this.Value : (object)(int)this.Value;
            }

            set
            {
                decimal number = value == null ? 0 : Convert.ToDecimal(value);
                number = Math.Max(this.Minimum, Math.Min(this.Maximum, number));

                this.originalValue = number;
                this.Value = number;
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the number differs from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return this.Value != this.originalValue; }
        }

        /// <summary>
        /// Gets a value indicating whether the related property is a <see cref="long"/>.
        /// </summary>
        private bool IsLong
        {
            get { return this.RelatedProperty != null && this.RelatedProperty.PropertyType == typeof(long); }
        }

        /// <summary>
        /// Sets the maximum to the range of the property's type.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public void SetStandardValues(object value)
        {
            this.Maximum = this.IsLong ? long.MaxValue : int.MaxValue;
        }

        /// <summary>
        /// Raises <see cref="IEditor.ValueChanged"/> when the number changes.
        /// </summary>
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);

            var handler = this.editorValueChanged;
            if (handler != null)
            {
                handler(this, new EditorEventArgs(((IEditor)this).Value));
            }
        }
    }
}
