/*
 * Keeps a hidden options entry holding a string list of disabled adapters, which is saved through
 * the collection save rule.
 */
using System.Collections.Generic;
using DWLManager.Configuration;
using DWLManager.Configuration.ComponentModel;

namespace DWLManager.DownloadManager.Configuration
{
    [Options(Hidden = true)]
    public sealed class AdapterManagerOptions : Options
    {

        public AdapterManagerOptions()
        {
            // Starts empty, so a new instance has a usable list.
            this.DisabledAdapters = new List<string>();
        }

        [SaveRule(Rule = SaveRule.Collection, ChildType = typeof(string))]
        public List<string> DisabledAdapters { get; private set; }
    }
}
