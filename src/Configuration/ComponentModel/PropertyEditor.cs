namespace DWLManager.Configuration.ComponentModel
{
    #region Global Editors

    /// <summary>
    /// Indicates the type of editor in use for an options property.
    /// </summary>
    public enum PropertyEditor
    {
        /// <summary>
        /// Specifies the values renders as a default control.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Specifies the values renders as a TextBox.
        /// </summary>
        TextBox = 1,

        /// <summary>
        /// Specifies the values renders as a ComboBox.
        /// </summary>
        ComboBox = 2,

        /// <summary>
        /// Specifies that the value can be selected from a ColorPicker.
        /// </summary>
        ColorPicker = 3,

        /// <summary>
        /// Specifies that the value can be selected from a CheckBox.
        /// </summary>
        CheckBox = 4,

        /// <summary>
        /// Specifies that the value can be changed from folder browser.
        /// </summary>
        FolderPicker = 5,

        /// <summary>
        /// Specifies that the value has flags and it can be edited with FlagsEditor.
        /// </summary>
        FlagsEditor = 6,

        /// <summary>
        /// Specifies that a CredentialValue object has to be edditited with a custom editor.
        /// </summary>
        CredentialsEditor = 7,

        /// <summary>
        /// Specifies that the value renders as a multiline textbox.
        /// </summary>
        MultilineTextBox = 8,

        /// <summary>
        /// Specifies that the value has to be edited from within a DirectoryTextBox.
        /// </summary>
        DirectoryTextBox = 9,

        /// <summary>
        /// Specifies that the value can be picked from a file dialog.
        /// </summary>
        FilePicker = 10,

        /// <summary>
        /// Specifies that the UI language can be selected from a collection.
        /// </summary>
        LanguageComboBox = 11,

        /// <summary>
        /// Specifies that the encoding type can be selected from a collection.
        /// </summary>
        EncodingComboBox = 12,

        /// <summary>
        /// Specifies that the integer type can be selected from a collection.
        /// </summary>
        IntEditor = 13,

        /// <summary>
        /// Specifies that the current option has to be entered in a custom control;
        /// </summary>
        Custom = 14
    }

    #endregion
}
