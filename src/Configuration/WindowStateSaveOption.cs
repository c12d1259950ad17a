using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Configuration
{
    /// <summary>
    /// Configuration value that indicates the status of the main form to be saved.
    /// </summary>
    public enum WindowStateSaveOption
    {
        /// <summary>
        /// Indicates the value is 'OnlyMaximized'.
        /// </summary>
        [EnumName("WindowStateSaveOption.OnlyMaximized")]
        OnlyMaximized = 0,

        /// <summary>
        /// Indicates the value is 'Never'.
        /// </summary>
        [EnumName("WindowStateSaveOption.Never")]
        Never = 1,

        /// <summary>
        /// Indicates the value is 'OnlyMinimized'.
        /// </summary>
        [EnumName("WindowStateSaveOption.OnlyMinimized")]
        OnlyMinimized = 2,

        /// <summary>
        /// Indicates the value is 'Always'.
        /// </summary>
        [EnumName("WindowStateSaveOption.Always")]
        Always = 3,

        /// <summary>
        /// The same as 'OnlyMaximized': a minimized window is stored as normal.
        /// </summary>
        DefaultToMaximized = OnlyMaximized
    }
}
