using System.Collections.Generic;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.FtpManager.Configuration
{
    /// <summary>
    /// The addresses the FTP explorer has visited, oldest first.
    /// </summary>
    [Options(Category = "ExplorerHistoryOptions.Category", LongName = "ExplorerHistoryOptions.LongName", ShortName = "ExplorerHistoryOptions.ShortName")]
    public sealed class ExplorerHistoryOptions : Options
    {
        public ExplorerHistoryOptions()
        {
            HistorySaveRule = HistorySaveRule.OnlyDifferentLinks;
            HistorySize = HistorySize.Items20;
            History = new List<HistoryItem>();
        }

        [Editor("ExplorerHistoryOptions.HistorySaveRule")]
        public HistorySaveRule HistorySaveRule { get; set; }

        [Editor("ExplorerHistoryOptions.HistorySize")]
        public HistorySize HistorySize { get; set; }

        [SaveRule(Rule = SaveRule.Collection, ChildType = typeof(HistoryItem))]
        public List<HistoryItem> History { get; private set; }
    }

    /// <summary>
    /// Which visits are kept: all, only new addresses, or only new hosts.
    /// </summary>
    public enum HistorySaveRule
    {
        /// <summary>
        /// Indicates the value is 'All'.
        /// </summary>
        [EnumName("HistorySaveRule.All")]
        All = 0,

        /// <summary>
        /// Indicates the value is 'OnlyDifferentLinks'.
        /// </summary>
        [EnumName("HistorySaveRule.OnlyDifferentLinks")]
        OnlyDifferentLinks = 1,

        /// <summary>
        /// Indicates the value is 'OnlyDifferentDomains'.
        /// </summary>
        [EnumName("HistorySaveRule.OnlyDifferentDomains")]
        OnlyDifferentDomains = 2
    }

    /// <summary>
    /// The number of addresses kept.
    /// </summary>
    public enum HistorySize
    {
        /// <summary>
        /// Indicates the value is 'Items10'.
        /// </summary>
        [EnumName("HistorySize.Items10")]
        Items10 = 10,

        /// <summary>
        /// Indicates the value is 'Items20'.
        /// </summary>
        [EnumName("HistorySize.Items20")]
        Items20 = 20,

        /// <summary>
        /// Indicates the value is 'Items50'.
        /// </summary>
        [EnumName("HistorySize.Items50")]
        Items50 = 50,

        /// <summary>
        /// Indicates the value is 'Items100'.
        /// </summary>
        [EnumName("HistorySize.Items100")]
        Items100 = 100
    }
}
