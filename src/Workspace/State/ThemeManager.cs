/*
 * Reads the toolbar position, menu position and visual theme from WorkspaceOptions on first use
 * and keeps them in nullable static fields. ApplyTheme turns these values into grip styles and
 * render modes on the control's menus and toolbars. When the program environment exists, it also
 * applies them to the main form's tool strip panels. Nothing in this class clears the fields, so
 * each value stays fixed for the rest of the process once it has been loaded.
 */
using DWLManager.Configuration;
using DWLManager.Workspace.ComponentModel;
using DWLManager.Workspace.Configuration;
using System.Windows.Forms;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// Contains theme managment responsibilities.
    /// </summary>
    public static class ThemeManager
    {
        /// <summary>
        /// Null means not loaded yet; the matching property getter fills the field on its first
        /// read.
        /// </summary>
        private static StripPosition? _toolbarPosition;
        private static StripPosition? _menuPosition;
        private static VisualTheme? _theme;

        /// <summary>
        /// Applies the theme for the specified control.
        /// </summary>
        /// <param name="control">The IControl interface.</param>
        public static void ApplyTheme(IControl control)
        {
            // The grip is visible only when the strip sits at Top; for example, Left gives Hidden.
            control.ToolBar.GripStyle = (ToolbarPosition != StripPosition.Top) ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
            control.MainMenu.GripStyle = (MenuPosition != StripPosition.Top) ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
            // ApplicationControlled selects ManagerRenderMode, and every other theme selects
            // System.
            ChangeRenderMode(control, (Theme != VisualTheme.ApplicationControlled) ? 
                ToolStripRenderMode.System : ToolStripRenderMode.ManagerRenderMode);
        }

        private static void ChangeRenderMode(IControl control, ToolStripRenderMode mode)
        {
            control.MainMenu.RenderMode = mode;
            control.ToolBar.RenderMode = mode;
            control.ContextMenu.RenderMode = mode;
            control.ColumnsMenu.RenderMode = mode;
            // The tool strip panels are set only once the environment exists; the four strips
            // above are set in every case.
            if (DWLManager.Startup.Program.Environment != null)
            {
                ToolStripContainer container = DWLManager.Startup.Program.Environment.MainForm.ToolContainer;
                container.TopToolStripPanel.RenderMode = mode;
                container.BottomToolStripPanel.RenderMode = mode;
                container.LeftToolStripPanel.RenderMode = mode;
                container.RightToolStripPanel.RenderMode = mode;
            }
        }

        /// <summary>
        /// Gets the standard position of the ToolBar.
        /// </summary>
        public static StripPosition ToolbarPosition
        {
            get
            {
                // All three getters share this lock, so concurrent first reads load each value
                // once.
                lock (typeof(ThemeManager))
                {
                    if (_toolbarPosition == null)
                        _toolbarPosition = Config.Query<WorkspaceOptions>().ToolbarPosition;
                }
                // Value cannot be null here, because the block above assigned it from a
                // non-nullable option.
                return _toolbarPosition.Value;
            }
        }

        /// <summary>
        /// Gets the standard position of the MenuStrip.
        /// </summary>
        public static StripPosition MenuPosition
        {
            get
            {
                lock (typeof(ThemeManager))
                {
                    if (_menuPosition == null)
                        _menuPosition = Config.Query<WorkspaceOptions>().MenuPosition;
                }
                return _menuPosition.Value;
            }
        }

        /// <summary>
        /// Gets the standard visual theme for the application.
        /// </summary>
        public static VisualTheme Theme
        {
            get
            {
                lock (typeof(ThemeManager))
                {
                    if (_theme == null)
                        _theme = Config.Query<WorkspaceOptions>().Theme;
                }
                return _theme.Value;
            }
        }
    }
}
