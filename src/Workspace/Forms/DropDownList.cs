using System;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Runtime;
using DWLManager.Startup.Resources;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor that offers a fixed list of choices: the named members of an enum, or
    /// yes and no for a bool. Each choice holds a value of the property's own type.
    /// </summary>
    public class DropDownList : ComboBox, IEditor
    {
        /// <summary>
        /// The value last assigned through <see cref="Value"/>.
        /// </summary>
        private object originalValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownList"/> class.
        /// </summary>
        public DropDownList()
        {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Raised when the selection changes.
        /// </summary>
        public event EventHandler<EditorEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the value of the selected choice. With nothing selected the value last
        /// assigned is returned, so no null is written into the property.
        /// </summary>
        public object Value
        {
            get
            {
                if (!(this.SelectedItem is ValuePair<string, object>))
                {
                    return this.originalValue;
                }

                return ((ValuePair<string, object>)this.SelectedItem).Value;
            }

            set
            {
                this.originalValue = value;

                int index = -1;
                for (int i = 0; i < this.Items.Count && index == -1; i++)
                {
                    if (object.Equals(((ValuePair<string, object>)this.Items[i]).Value, value))
                    {
                        index = i;
                    }
                }

                this.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the selection differs from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return !object.Equals(this.originalValue, this.Value); }
        }

        /// <summary>
        /// Fills the list with the choices of the property's type.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public virtual void SetStandardValues(object value)
        {
            Type valueType = this.RelatedProperty != null ? this.RelatedProperty.PropertyType : (value != null ? value.GetType() : null);
            this.Items.Clear();

            if (valueType == typeof(bool))
            {
                this.AddChoice(StringTable.GetString("General.Yes"), true);
                this.AddChoice(StringTable.GetString("General.No"), false);
            }
            else if (valueType != null && valueType.IsEnum)
            {
                foreach (var pair in EnumExtension.GetDisplayNames(valueType))
                {
                    this.AddChoice(pair.Name, Enum.ToObject(valueType, pair.Value));
                }
            }
        }

        /// <summary>
        /// Adds a choice shown by its name.
        /// </summary>
        protected void AddChoice(string name, object value)
        {
            this.Items.Add(new ValuePair<string, object>(name, value));
        }

        /// <summary>
        /// Raises <see cref="ValueChanged"/> when the selection changes.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            var handler = this.ValueChanged;
            if (handler != null)
            {
                handler(this, new EditorEventArgs(this.Value));
            }
        }
    }
}
