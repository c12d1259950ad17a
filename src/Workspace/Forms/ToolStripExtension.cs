using System;
using System.Windows.Forms;
using DWLManager.Startup.Resources;

namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// Builds menu items in one expression.
    /// </summary>
    public static class ToolStripExtension
    {
        /// <summary>
        /// Sets the localized text, the tag and the click handler. CheckOnClick stays off, so a
        /// handler reads Checked as it was before the click.
        /// </summary>
        public static ToolStripMenuItem Initialize(this ToolStripMenuItem item, string text, object tag, EventHandler click)
        {
            item.Text = StringTable.GetString(text);
            item.Tag = tag;
            item.Click += click;
            return item;
        }
    }
}
