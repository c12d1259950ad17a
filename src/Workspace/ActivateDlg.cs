using DWLManager.Configuration;

namespace DWLManager.Workspace
{
    /// <summary>
    /// The product's registration. Without the code "REG" in the registry the unregistered
    /// limits apply.
    /// </summary>
    public static class ActivateDlg
    {
        /// <summary>
        /// Reads the registry directly, since it is called while option groups are created.
        /// Gives null when no code is stored.
        /// </summary>
        public static string GetCodeFromReg()
        {
            return ApplicationRegistry.GetValue<string>("RegistrationCode", null);
        }
    }
}
