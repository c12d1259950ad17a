using System;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Defines the attribute which associates proeprties with editor controls
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class EditorAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorAttribute"/> class.
        /// </summary>
        public EditorAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EditorAttribute"/> class.
        /// </summary>
        public EditorAttribute(string displayName)
        {
            // This only sets DisplayName; Editor keeps its default of Default, the first enum
            // member, unless it is set by name.
            DisplayName = displayName;
        }

        /// <summary>
        /// Gets or sets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the editor.
        /// </summary>
        /// <value>The editor.</value>
        public PropertyEditor Editor { get; set; }

        /// <summary>
        /// Used when the Editor type is PropertyEditor.Custom. (Layout) Gets or sets a value indicating whether [col span]. A value indicating whether the control should occupy 2 columns in a table (defualt is 1)
        /// </summary>
        /// <value><c>true</c> if [col span]; otherwise, <c>false</c>.</value>
        public bool ColSpan { get; set; }

        /// <summary>
        /// Used when the Editor type is PropertyEditor.Custom. Gets or sets the type of the control to use
        /// </summary>
        /// <value>The type of the control.</value>
        public Type ControlType { get; set; }

        /// <summary>
        /// Used when the Editor type is PropertyEditor.Custom. (Layout) Gets or sets the height of the control/radio button list.
        /// </summary>
        /// <value>The height.</value>
        public int Height { get; set; }

        /// <summary>
        /// Used when the Editor type is PropertyEditor.Custom. (Layout) Gets or sets a value indicating whether [to skip the label]
        /// </summary>
        /// <value><c>true</c> if [skip label]; otherwise, <c>false</c>.</value>
        public bool SkipLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this property requires a restart (Optional)
        /// </summary>
        /// <value><c>true</c> if [requires restart]; otherwise, <c>false</c>.</value>
        public bool RequiresRestart { get; set; }

        /// <summary>
        /// Gets or sets the name of the property or field that this property is dependent on (Optional)
        /// </summary>
        /// <value>The dependent on.</value>
        public string DependentOn { get; set; }

        /// <summary>
        /// Gets or sets the type of the validation function. (Optional)
        /// </summary>
        /// <value>The type of the validation function.</value>
        public Type ValidationFunction { get; set; }
    }

    /// <summary>
    /// Provides the data needed for getting the value of the editor control
    /// </summary>
    public sealed class EditorEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorEventArgs"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public EditorEventArgs(object value)
        {
            // Value has a private setter, so a handler sees the control's value as it was when the
            // event was raised.
            Value = value;
        }

        /// <summary>
        /// Gets or sets the value. (The value returned by the control)
        /// </summary>
        /// <value>The value.</value>
        public object Value { get; private set; }
    }
}
