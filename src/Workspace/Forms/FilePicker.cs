using System.Windows.Forms;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor for file paths: a text box and a button opening a file dialog.
    /// </summary>
    public class FilePicker : FolderPicker
    {
        /// <summary>
        /// Asks for a file, starting at the current path; null when the user cancels.
        /// </summary>
        protected override string ChoosePath(string current)
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.FileName = current;
                return dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
