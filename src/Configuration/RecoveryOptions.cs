using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Configuration
{
    /// <summary>
    /// How the window is restored and how passwords are stored. It is queried first, because
    /// reading any group with credentials asks it.
    /// </summary>
    [Options(Category = "RecoveryOptions.Category", LongName = "RecoveryOptions.LongName", ShortName = "RecoveryOptions.ShortName")]
    public sealed class RecoveryOptions : Options
    {
        public RecoveryOptions()
        {
            WindowStateSave = WindowStateSaveOption.DefaultToMaximized;
            WindowPositionSave = WindowPositionSaveOption.DefaultToLastKnown;
            UsePasswordEncryption = true;
        }

        [Editor("RecoveryOptions.WindowStateSave")]
        public WindowStateSaveOption WindowStateSave { get; set; }

        [Editor("RecoveryOptions.WindowPositionSave")]
        public WindowPositionSaveOption WindowPositionSave { get; set; }

        [Editor("RecoveryOptions.UsePasswordEncryption")]
        public bool UsePasswordEncryption { get; set; }
    }
}
