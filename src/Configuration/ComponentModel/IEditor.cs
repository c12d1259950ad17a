using System.Reflection;
using DWLManager.Configuration.ComponentModel.Design;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Defines several memners to enable customs editors in the application.
    /// </summary>
    public interface IEditor
    {
        /// <summary>
        /// Sets collections standard values to choose from.
        /// </summary>
        /// <param name="value"></param>
        void SetStandardValues(object value);

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets or sets the property related to the given editor.
        /// </summary>
        PropertyInfo RelatedProperty { get; set; }

        /// <summary>
        /// Indicates if the value has been modified.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Raised when the editor changes its value.
        /// </summary>
        event System.EventHandler<EditorEventArgs> ValueChanged;
    }
}
