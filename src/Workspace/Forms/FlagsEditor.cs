using System;
using System.Reflection;
using System.Windows.Forms;

using DWLManager.Configuration.ComponentModel;
using DWLManager.Core.Runtime;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor for enumerations with flags, showing one check box per flag.
    /// </summary>
    public class FlagsEditor : CheckedListBox, IEditor
    {
        /// <summary>
        /// The value last assigned through <see cref="Value"/>.
        /// </summary>
        private object originalValue;

        /// <summary>
        /// The enumeration type of the edited value.
        /// </summary>
        private Type valueType;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlagsEditor"/> class.
        /// </summary>
        public FlagsEditor()
        {
            this.CheckOnClick = true;
        }

        /// <summary>
        /// Raised when a flag is checked or unchecked.
        /// </summary>
        public event EventHandler<EditorEventArgs> ValueChanged;

        /// <summary>
        /// Gets or sets the combination of the checked flags.
        /// </summary>
        public object Value
        {
            get
            {
                return this.ToValue(this.GetCheckedBits(-1, CheckState.Unchecked));
            }

            set
            {
                this.originalValue = value;

                int bits = value == null ? 0 : Convert.ToInt32(value);
                for (int i = 0; i < this.Items.Count; i++)
                {
                    int flag = ((ValuePair<string, int>)this.Items[i]).Value;
                    this.SetItemChecked(i, flag == 0 ? bits == 0 : (bits & flag) == flag);
                }
            }
        }

        /// <summary>
        /// Gets or sets the property related to the editor.
        /// </summary>
        public PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Gets a value indicating whether the checked flags differ from the value last assigned.
        /// </summary>
        public bool IsDirty
        {
            get { return !object.Equals(this.originalValue, this.Value); }
        }

        /// <summary>
        /// Fills the list with the flags of the enumeration.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public void SetStandardValues(object value)
        {
            this.valueType = this.RelatedProperty != null ? this.RelatedProperty.PropertyType : (value != null ? value.GetType() : null);
            this.Items.Clear();

            if (this.valueType != null && this.valueType.IsEnum)
            {
                foreach (var pair in EnumExtension.GetDisplayNames(this.valueType))
                {
                    this.Items.Add(pair);
                }
            }
        }

        /// <summary>
        /// Raises <see cref="ValueChanged"/> with the value the check will produce.
        /// </summary>
        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            base.OnItemCheck(ice);

            var handler = this.ValueChanged;
            if (handler != null)
            {
                // ItemCheck is raised before the item changes, so the new state is taken from the arguments.
                handler(this, new EditorEventArgs(this.ToValue(this.GetCheckedBits(ice.Index, ice.NewValue))));
            }
        }

        /// <summary>
        /// Combines the flags of the checked items.
        /// </summary>
        /// <param name="changedIndex">The index of an item about to change, or -1.</param>
        /// <param name="newState">The state the item at <paramref name="changedIndex"/> is about to get.</param>
        private int GetCheckedBits(int changedIndex, CheckState newState)
        {
            int bits = 0;
            for (int i = 0; i < this.Items.Count; i++)
            {
                bool isChecked = i == changedIndex ? newState == CheckState.Checked : this.GetItemChecked(i);
                if (isChecked)
                {
                    bits |= ((ValuePair<string, int>)this.Items[i]).Value;
                }
            }

            return bits;
        }

        /// <summary>
        /// Converts the combined flags to the enumeration type.
        /// </summary>
        private object ToValue(int bits)
        {
            return (this.valueType != null && this.valueType.IsEnum) ? Enum.ToObject(this.valueType, bits) : (object)bits;
        }
    }
}
