using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Configuration
{
    /// <summary>
    /// Configuration value that indicates the application action after an error occurs when saving.
    /// </summary>
    public enum OnSaveErrorAction
    {
        /// <summary>
        /// Indicates the value is 'WindowPositionSave'.
        /// </summary>
        [EnumName("OnSaveErrorAction.WindowPositionSave")]
        ShowChangePathDialog = 0,

        /// <summary>
        /// Indicates the value is 'Ignore'.
        /// </summary>
        [EnumName("OnSaveErrorAction.Ignore")]
        None = 1,

        /// <summary>
        /// Indicates the value is 'SaveDefaultLocation'.
        /// </summary>
        [EnumName("OnSaveErrorAction.SaveDefaultLocation")]
        SaveDefaultLocation = 2
    }
}
