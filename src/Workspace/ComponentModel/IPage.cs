using System.Windows.Forms;
using DWLManager.Logging;

namespace DWLManager.Workspace.ComponentModel
{
    /// <summary>
    /// A page of the main window, such as the download manager. Its menu is merged into the
    /// window's menu and its tool bar shown while it is current.
    /// </summary>
    public interface IPage : IControl
    {
        Page PageType { get; }

        /// <summary>
        /// Gets the grid the page shows its items in.
        /// </summary>
        DataGridView DisplayControl { get; }

        /// <summary>
        /// Gets the log shown in the window's log pane while the page is current; null for none.
        /// </summary>
        ILog ActiveLog { get; }

        DataGridView LogControl { get; set; }

        /// <summary>
        /// Gets the control shown left of the page; null for none.
        /// </summary>
        Control NavigationPane { get; }

        /// <summary>
        /// Gets the text of the status bar.
        /// </summary>
        string CurrentStatus { get; }

        /// <summary>
        /// Tells whether the page may close now.
        /// </summary>
        bool CanClose();

        /// <summary>
        /// Called on every refresh of the commands' states.
        /// </summary>
        void ProcessState();

        /// <summary>
        /// Called when the page becomes current.
        /// </summary>
        void Open();

        /// <summary>
        /// Called once after the page is created, with the window and its log grid.
        /// </summary>
        void Initialize(Main parent, DataGridView logControl);
    }
}
