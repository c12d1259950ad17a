using System;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Workspace.Configuration
{
    [Options(Category = "WorkspaceOptions.Category", LongName = "WorkspaceOptions.LongName", ShortName = "WorkspaceOptions.ShortName")]
    public sealed class WorkspaceOptions : Options
    {
        /// <summary>
        /// "neutral" takes the language of the system; both prompts are asked by default.
        /// </summary>
        public WorkspaceOptions()
        {
            Language = "neutral";
            ToolbarPosition = StripPosition.Top;
            MenuPosition = StripPosition.Top;
            Theme = VisualTheme.ApplicationControlled;
            MinimizedState = MinimizedState.ShowIcon;
            PromptDialogs = PromptDialogs.ClearLog | PromptDialogs.RemoveHost;
        }

        /// <summary>
        /// A tag such as en-US, or "neutral". The string table reads it once per run.
        /// </summary>
        [Editor("WorkspaceOptions.Language", Editor = PropertyEditor.LanguageComboBox, RequiresRestart = true)]
        public string Language { get; set; }

        [Editor("WorkspaceOptions.Theme", RequiresRestart = true)]
        public VisualTheme Theme { get; set; }

        [Editor("WorkspaceOptions.ToolbarPosition", RequiresRestart = true)]
        public StripPosition ToolbarPosition { get; set; }

        [Editor("WorkspaceOptions.MenuPosition", RequiresRestart = true)]
        public StripPosition MenuPosition { get; set; }

        [Editor("WorkspaceOptions.MinimizedState")]
        public MinimizedState MinimizedState { get; set; }

        [Editor("WorkspaceOptions.PromptDialogs", ColSpan = true, Editor = PropertyEditor.FlagsEditor, Height = 50)]
        public PromptDialogs PromptDialogs { get; set; }
    }

    /// <summary>
    /// Where a menu or tool strip is docked.
    /// </summary>
    public enum StripPosition
    {
        /// <summary>
        /// Indicates the value is 'Top'.
        /// </summary>
        [EnumName("StripPosition.Top")]
        Top = 0,

        /// <summary>
        /// Indicates the value is 'Bottom'.
        /// </summary>
        [EnumName("StripPosition.Bottom")]
        Bottom = 1,

        /// <summary>
        /// Indicates the value is 'Left'.
        /// </summary>
        [EnumName("StripPosition.Left")]
        Left = 2,

        /// <summary>
        /// Indicates the value is 'Right'.
        /// </summary>
        [EnumName("StripPosition.Right")]
        Right = 3
    }

    /// <summary>
    /// Which renderer draws menus and tool strips.
    /// </summary>
    public enum VisualTheme
    {
        /// <summary>
        /// Indicates the value is 'ApplicationControlled'.
        /// </summary>
        [EnumName("VisualTheme.ApplicationControlled")]
        ApplicationControlled = 0,

        /// <summary>
        /// Indicates the value is 'SystemControlled'.
        /// </summary>
        [EnumName("VisualTheme.SystemControlled")]
        SystemControlled = 1
    }

    /// <summary>
    /// What the minimized program shows: an icon in the notification area, or only the task bar button.
    /// </summary>
    public enum MinimizedState
    {
        /// <summary>
        /// Indicates the value is 'ShowIcon'.
        /// </summary>
        [EnumName("MinimizedState.ShowIcon")]
        ShowIcon = 0,

        /// <summary>
        /// Indicates the value is 'HideIcon'.
        /// </summary>
        [EnumName("MinimizedState.HideIcon")]
        HideIcon = 1
    }

    /// <summary>
    /// The questions asked before a command is carried out.
    /// </summary>
    [Flags]
    public enum PromptDialogs
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the value is 'ClearLog'.
        /// </summary>
        [EnumName("PromptDialogs.ClearLog")]
        ClearLog = 1,

        /// <summary>
        /// Indicates the value is 'RemoveHost'.
        /// </summary>
        [EnumName("PromptDialogs.RemoveHost")]
        RemoveHost = 2
    }
}
