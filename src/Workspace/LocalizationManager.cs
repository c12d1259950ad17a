using System.Windows.Forms;
using DWLManager.Startup.Resources;
using DWLManager.Workspace.ComponentModel;

namespace DWLManager.Workspace
{
    /// <summary>
    /// Replaces the "$Key" texts that designers give controls, menu items and grid columns with
    /// their strings from the string table.
    /// </summary>
    public static class LocalizationManager
    {
        /// <summary>
        /// Translates the control, its children, their menus and, for an IControl, its menus and
        /// tool bar, which need not be among its children.
        /// </summary>
        public static void Localize(Control control)
        {
            control.Text = Translate(control.Text);

            var strip = control as ToolStrip;
            if (strip != null)
                Localize(strip.Items);

            var grid = control as DataGridView;
            if (grid != null)
                foreach (DataGridViewColumn column in grid.Columns)
                    column.HeaderText = Translate(column.HeaderText);

            if (control.ContextMenuStrip != null && control.ContextMenuStrip != control)
                Localize(control.ContextMenuStrip);

            var owner = control as IControl;
            if (owner != null)
            {
                foreach (ToolStrip s in new ToolStrip[] { owner.MainMenu, owner.ToolBar, owner.ContextMenu, owner.ColumnsMenu })
                    if (s != null && s != control)
                        Localize(s);
            }

            foreach (Control child in control.Controls)
                Localize(child);
        }

        private static void Localize(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.Text = Translate(item.Text);
                item.ToolTipText = Translate(item.ToolTipText);

                var menu = item as ToolStripDropDownItem;
                if (menu != null)
                    Localize(menu.DropDownItems);
            }
        }

        private static string Translate(string text)
        {
            return !string.IsNullOrEmpty(text) && text[0] == '$' ? StringTable.GetString(text) : text;
        }
    }
}
