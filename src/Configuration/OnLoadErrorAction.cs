using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Configuration
{
    /// <summary>
    /// Configuration value that indicates the application action after an error occurs when loading.
    /// </summary>
    public enum OnLoadErrorAction
    {
        /// <summary>
        /// Indicates the value is 'TryLoadFromDefault'.
        /// </summary>
        [EnumName("OnLoadErrorAction.TryLoadFromDefault")]
        TryLoadFromDefault = 0,

        /// <summary>
        /// Indicates the value is 'ShowChangePathDialog'.
        /// </summary>
        [EnumName("OnLoadErrorAction.ShowChangePathDialog")]
        ShowChangePathDialog = 1,

        /// <summary>
        /// Indicates the value is 'LoadDefaultConfig'.
        /// </summary>
        [EnumName("OnLoadErrorAction.LoadDefaultConfig")]
        LoadDefaultConfig = 2
    }
}
