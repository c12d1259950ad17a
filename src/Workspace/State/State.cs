using System;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// What a condition tells of a command: enabled or not, and checked or not.
    /// </summary>
    [Flags]
    public enum State
    {
        None = 0,
        Enabled = 1,
        Disabled = 2,
        Checked = 4,
        Unchecked = 8
    }
}
