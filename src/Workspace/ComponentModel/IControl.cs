using System.Windows.Forms;

namespace DWLManager.Workspace.ComponentModel
{
    /// <summary>
    /// A control with its own menus and tool bar, themed as a whole.
    /// </summary>
    public interface IControl
    {
        MenuStrip MainMenu { get; }

        ToolStrip ToolBar { get; }

        ContextMenuStrip ContextMenu { get; }

        ContextMenuStrip ColumnsMenu { get; }
    }
}
