/*
 * Saves and restores the main window's layout through ApplicationRegistry: window state and
 * bounds, the panel and offsets of the toolbar and menu strip, the current page, both splitter
 * distances, and the column widths, order and sort of the log grid and of each page's grid. Grid
 * values are named by a prefix plus the column name, Form for the log grid and the page type for
 * pages, so save and load must use the same prefix. Recovery options decide which window state is
 * kept and how the window is placed on load.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DWLManager.Workspace;
using DWLManager.Workspace.ComponentModel;
namespace DWLManager.Configuration
{
    public static class EnvironmentViewState
    {
        public static void SaveState(Main form)
        {
            var options = Config.Query<RecoveryOptions>();

            // Form
            int _WindowState = (int)form.WindowState;
            // Any state the option excludes is stored as Normal: a minimized window under
            // DefaultToMaximized, a maximized one under OnlyMinimized, and anything but Normal
            // under Never. For example, a window closed while maximized under OnlyMinimized
            // reopens Normal.
            if((options.WindowStateSave == WindowStateSaveOption.DefaultToMaximized && form.WindowState == FormWindowState.Minimized) ||
                (options.WindowStateSave == WindowStateSaveOption.OnlyMinimized && form.WindowState == FormWindowState.Maximized) ||
                (options.WindowStateSave == WindowStateSaveOption.Never && form.WindowState != FormWindowState.Normal))
            {
                _WindowState = (int)FormWindowState.Normal;
            }
            ApplicationRegistry.SetValue("Form.WindowState", _WindowState);
            // Bounds are saved only in the Normal state, so a window closed maximized or minimized
            // keeps its last normal location and size for the next start.
            if (form.WindowState != FormWindowState.Maximized &&
                form.WindowState != FormWindowState.Minimized)
            {
                ApplicationRegistry.SetValue("Form.Location.X", form.Location.X);
                ApplicationRegistry.SetValue("Form.Location.Y", form.Location.Y);
                ApplicationRegistry.SetValue("Form.Width", form.Width);
                ApplicationRegistry.SetValue("Form.Height", form.Height);
            }

            // Toolbar
            string Dock="Top";
            // Panels are checked in the order Left, Right, Bottom; a strip found in none of them
            // is recorded as Top.
            if (form.ToolContainer.LeftToolStripPanel.Contains(form.ToolBar)) Dock = "Left"; else
            if (form.ToolContainer.RightToolStripPanel.Contains(form.ToolBar)) Dock = "Right"; else
            if (form.ToolContainer.BottomToolStripPanel.Contains(form.ToolBar)) Dock = "Bottom";
            ApplicationRegistry.SetValue("Form.ToolBar.Dock", Dock);
            ApplicationRegistry.SetValue("Form.ToolBar.Y", form.ToolBar.Top);
            ApplicationRegistry.SetValue("Form.ToolBar.X", form.ToolBar.Left);

            // Menu
            Dock = "Top";
            if (form.ToolContainer.LeftToolStripPanel.Contains(form.MainMenuStrip)) Dock = "Left"; else
            if (form.ToolContainer.RightToolStripPanel.Contains(form.MainMenuStrip)) Dock = "Right"; else
            if (form.ToolContainer.BottomToolStripPanel.Contains(form.MainMenuStrip)) Dock = "Bottom";
            ApplicationRegistry.SetValue("Form.Menu.Dock", Dock);
            ApplicationRegistry.SetValue("Form.Menu.Y", form.MainMenuStrip.Top);
            ApplicationRegistry.SetValue("Form.Menu.X", form.MainMenuStrip.Left);

            // Form pages
            ApplicationRegistry.SetValue("Form.CurrentPage", (int)form.CurrentPage.PageType);
            ApplicationRegistry.SetValue("Form.SplitterDistance", form.SplitterDistance);
            ApplicationRegistry.SetValue("Form.LeftPaneSplitterDistance", form.LeftPaneSplitterDistance);
            SaveGridState(form.LogView, "Form");

            // Page grids are saved here, but LoadState(Main) does not load them; LoadState(IPage)
            // does that one page at a time.
            foreach (var page in form.Pages.Values)
            {
                SaveState(page);
            }
        }

        public static void LoadState(Main form)
        {
            // The form stays hidden while its layout is rebuilt and is shown again at the end.
            form.Visible = false;

            // Form
            form.Width = ApplicationRegistry.GetValue<int>("Form.Width", form.Width);
            form.Height = ApplicationRegistry.GetValue<int>("Form.Height", form.Height);
            form.WindowState = (FormWindowState)ApplicationRegistry.GetValue<int>("Form.WindowState", (int)form.WindowState);
            form.ChangeCurrentPage((Page)ApplicationRegistry.GetValue<int>("Form.CurrentPage", (int)Page.DownloadManager));
            form.SplitterDistance = ApplicationRegistry.GetValue<int>("Form.SplitterDistance", form.SplitterDistance);
			form.LeftPaneSplitterDistance = ApplicationRegistry.GetValue<int>("Form.LeftPaneSplitterDistance", form.LeftPaneSplitterDistance); 
            LoadGridState(form.LogView, "Form");

            // Toolbar
            form.ToolBar.Top = ApplicationRegistry.GetValue<int>("Form.ToolBar.Y", form.ToolBar.Top);
            form.ToolBar.Left = ApplicationRegistry.GetValue<int>("Form.ToolBar.X", form.ToolBar.Left);
            // SetFormLocation runs after Width and Height are loaded, since its centered placement
            // is computed from them.
            SetFormLocation(form);
            string Dock = ApplicationRegistry.GetValue<string>("Form.ToolBar.Dock", "Top");
            // A stored Top, or any value not listed, leaves the strip in the panel it already
            // occupies; it is moved by adding it to the other panel's controls.
            if (Dock == "Left") form.ToolContainer.LeftToolStripPanel.Controls.Add(form.ToolBar); else
            if (Dock == "Right") form.ToolContainer.RightToolStripPanel.Controls.Add(form.ToolBar); else
            if (Dock == "Bottom") form.ToolContainer.BottomToolStripPanel.Controls.Add(form.ToolBar);

            // Menu
            form.MainMenuStrip.Top = ApplicationRegistry.GetValue<int>("Form.Menu.Y", form.MainMenuStrip.Top);
            form.MainMenuStrip.Left = ApplicationRegistry.GetValue<int>("Form.Menu.X", form.MainMenuStrip.Left);
            Dock = ApplicationRegistry.GetValue<string>("Form.Menu.Dock", "Top");
            if (Dock == "Left") form.ToolContainer.LeftToolStripPanel.Controls.Add(form.MainMenuStrip); else
            if (Dock == "Right") form.ToolContainer.RightToolStripPanel.Controls.Add(form.MainMenuStrip); else
            if (Dock == "Bottom") form.ToolContainer.BottomToolStripPanel.Controls.Add(form.MainMenuStrip);
            
            // Display
            form.Visible = true;
        }

        public static void SetFormLocation(Form form)
        {
            var options = Config.Query<RecoveryOptions>();
            if (options.WindowPositionSave == WindowPositionSaveOption.AlwaysCentered)
            {
                // With a 1920 by 1040 working area, an 800 by 600 form is placed at (560, 220).
                form.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - form.Width) / 2,
                                          (Screen.PrimaryScreen.WorkingArea.Height - form.Height) / 2);
            }
            else if (options.WindowPositionSave == WindowPositionSaveOption.WindowsControlled)
            {
                form.StartPosition = FormStartPosition.WindowsDefaultLocation;
            }
            else if (options.WindowPositionSave == WindowPositionSaveOption.DefaultToLastKnown)
            {
                // The stored point is written only while the window is Normal, and the current
                // location is the fallback when none has been stored.
                form.Location = new Point(ApplicationRegistry.GetValue<int>("Form.Location.X", form.Location.X),
                                          ApplicationRegistry.GetValue<int>("Form.Location.Y", form.Location.Y));
            }
        }

        /// <summary>
        /// Restores each column's width and display position from the values prefix.column.Width
        /// and prefix.column.DisplayIndex, then sorts by the stored column.
        /// </summary>
        private static void LoadGridState(DataGridView gridView, string key)
        {
            foreach (DataGridViewColumn column in gridView.Columns)
            {
                int index = 0;
                column.Width = ApplicationRegistry.GetValue<int>(string.Format("{0}.{1}.Width", key, column.Name), column.Width);
                // A stored display index is used only when it is below the column count, so an
                // index saved while the grid had more columns is dropped; with 5 columns, a stored
                // 7 keeps the current index.
                column.DisplayIndex = ((index = ApplicationRegistry.GetValue<int>(string.Format("{0}.{1}.DisplayIndex", key, column.Name), column.DisplayIndex)) < gridView.Columns.Count) ? index : column.DisplayIndex;
            }

            // Null is the default, so no sort happens when none was stored.
            var sortedName = ApplicationRegistry.GetValue<string>(string.Format("{0}.SortedColumn", key), null);
            // A stored column that the grid no longer has is skipped.
            var sortedColumn = gridView.Columns.Cast<DataGridViewColumn>().FirstOrDefault((c) => c.Name == sortedName);
            if (sortedColumn != null)
            {
                // The stored value is a SortOrder (None 0, Ascending 1, Descending 2), and
                // subtracting one maps it to ListSortDirection (Ascending 0, Descending 1); a
                // stored 2 sorts descending and the default 1 sorts ascending.
                gridView.Sort(
                    sortedColumn,
                    (ListSortDirection)(ApplicationRegistry.GetValue<int>(string.Format("{0}.SortOrder", key), 1) - 1));
            }
        }

        private static void SaveGridState(DataGridView gridView, string key)
        {
            foreach (DataGridViewColumn column in gridView.Columns)
            {
                ApplicationRegistry.SetValue(string.Format("{0}.{1}.Width", key, column.Name), column.Width);
                ApplicationRegistry.SetValue(string.Format("{0}.{1}.DisplayIndex", key, column.Name), column.DisplayIndex);
            }

            // Sort values are written only for a sorted grid, so for an unsorted grid the values
            // from an earlier sort stay in the registry.
            if (gridView.SortedColumn != null)
            {
                ApplicationRegistry.SetValue(string.Format("{0}.SortedColumn", key), gridView.SortedColumn.Name);
                ApplicationRegistry.SetValue(string.Format("{0}.SortOrder", key), (int)gridView.SortOrder);
            }
        }

        /// <summary>
        /// A page with no display control is skipped.
        /// </summary>
        public static void LoadState(IPage page)
        {
            if (page.DisplayControl != null)
            {
                LoadGridState(page.DisplayControl, page.PageType.ToString());
            }
        }

        private static void SaveState(IPage page)
        {
            if (page.DisplayControl != null)
            {
                SaveGridState(page.DisplayControl, page.PageType.ToString());
            }
        }
    }
}
