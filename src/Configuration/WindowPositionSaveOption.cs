using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Configuration
{
    /// <summary>
    /// Configuration value that indicates the window position save frequency.
    /// </summary>
    public enum WindowPositionSaveOption
    {
        /// <summary>
        /// Indicates the value is 'Save'.
        /// </summary>
        [EnumName("WindowPositionSaveOption.Save")]
        Save = 0,

        /// <summary>
        /// Indicates the value is 'AlwaysCentered'.
        /// </summary>
        [EnumName("WindowPositionSaveOption.AlwaysCentered")]
        AlwaysCentered = 1,

        /// <summary>
        /// Indicates the value is 'WindowsControlled'.
        /// </summary>
        [EnumName("WindowPositionSaveOption.WindowsControlled")]
        WindowsControlled = 2,

        /// <summary>
        /// The same as 'Save': the last known position is restored.
        /// </summary>
        DefaultToLastKnown = Save
    }
}
