namespace DWLManager.Logging
{
    /// <summary>
    /// The file format a log is saved in.
    /// </summary>
    public enum LogSaveType
    {
        /// <summary>
        /// Tab-separated text.
        /// </summary>
        Tab = 0,

        /// <summary>
        /// Quoted fields separated by semicolons.
        /// </summary>
        Csv = 1,

        /// <summary>
        /// An HTML table.
        /// </summary>
        Html = 2
    }

    /// <summary>
    /// Writes one row of a saved log; a null row without finish is the header, with finish the
    /// footer.
    /// </summary>
    internal delegate void WriteCallBack(System.Windows.Forms.DataGridViewRow tr, System.Text.StringBuilder sb, bool finish);
}
