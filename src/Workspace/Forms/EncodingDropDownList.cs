using System.Linq;
using System.Text;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// An option editor that lets the user choose a text encoding, edited as its code page.
    /// </summary>
    public class EncodingDropDownList : DropDownList
    {
        /// <summary>
        /// Fills the list with the encodings known to the system.
        /// </summary>
        /// <param name="value">The current value of the property.</param>
        public override void SetStandardValues(object value)
        {
            this.Items.Clear();
            foreach (var encoding in Encoding.GetEncodings().OrderBy(e => e.DisplayName))
            {
                this.AddChoice(encoding.DisplayName, encoding.CodePage);
            }
        }
    }
}
