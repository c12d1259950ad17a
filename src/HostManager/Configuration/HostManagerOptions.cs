using System;
using System.Collections.Generic;
using DWLManager.Configuration.ComponentModel;
using DWLManager.HostManager.Configuration;

namespace DWLManager.Configuration
{
    /// <summary>
    /// The registered hosts, whose settings apply to downloads from them, and how the host list
    /// looks.
    /// </summary>
    [Options(Category = "HostManagerOptions.Category", LongName = "HostManagerOptions.LongName", ShortName = "HostManagerOptions.ShortName")]
    public sealed class HostManagerOptions : Options
    {
        public HostManagerOptions()
        {
            DisplayColumns = HostManagerColumns.Description | HostManagerColumns.Timeout | HostManagerColumns.ErrorLimit | HostManagerColumns.Priority | HostManagerColumns.MaximumConnections;
            AllowResizeColumns = true;
            Hosts = new List<Host>();
        }

        [Editor("HostManagerOptions.DisplayColumns", ColSpan = true, Editor = PropertyEditor.FlagsEditor, Height = 80)]
        public HostManagerColumns DisplayColumns { get; set; }

        [Editor("HostManagerOptions.AllowResizeColumns")]
        public bool AllowResizeColumns { get; set; }

        [Editor("HostManagerOptions.AllowRegroupColumns")]
        public bool AllowRegroupColumns { get; set; }

        [SaveRule(Rule = SaveRule.Collection, ChildType = typeof(Host))]
        public List<Host> Hosts { get; private set; }
    }

    /// <summary>
    /// The host list columns shown beside the host name.
    /// </summary>
    [Flags]
    public enum HostManagerColumns
    {
        /// <summary>
        /// Indicates the value is 'None'.
        /// </summary>
        None = 0,

        /// <summary>
        /// Indicates the value is 'Description'.
        /// </summary>
        [EnumName("HostManagerColumns.Description")]
        Description = 1,

        /// <summary>
        /// Indicates the value is 'Timeout'.
        /// </summary>
        [EnumName("HostManagerColumns.Timeout")]
        Timeout = 2,

        /// <summary>
        /// Indicates the value is 'ErrorLimit'.
        /// </summary>
        [EnumName("HostManagerColumns.ErrorLimit")]
        ErrorLimit = 4,

        /// <summary>
        /// Indicates the value is 'Priority'.
        /// </summary>
        [EnumName("HostManagerColumns.Priority")]
        Priority = 8,

        /// <summary>
        /// Indicates the value is 'MaximumConnections'.
        /// </summary>
        [EnumName("HostManagerColumns.MaximumConnections")]
        MaximumConnections = 16
    }
}
