namespace DWLManager.Configuration.ComponentModel
{
    #region PropertySettingInfo

    #region Enums

    /// <summary>
    /// Indicates how the property handles saving.
    /// </summary>
    public enum SaveRule
    {
        /// <summary>
        /// Indicates that the property will behave in standard way. (Most cases)
        /// </summary>
        Standard = 0,

        /// <summary>
        /// Indicates that the property contains a collection to save.
        /// </summary>
        Collection = 1,

        /// <summary>
        /// Indicates that the property contains nested options.
        /// </summary>
        NestedOptions = 2
    }

    #endregion

    #endregion
}
