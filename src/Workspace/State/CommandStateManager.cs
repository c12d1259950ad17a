using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DWLManager.Configuration.ComponentModel;
using DWLManager.Workspace.ComponentModel;

namespace DWLManager.Workspace.State
{
    /// <summary>
    /// Sets Enabled and Checked on the menu and tool bar items whose Tag names conditions, as in
    /// "DownloadManager,CanPause" or "FtpManager,HasAny,NotWorking". The first part names the
    /// class of this namespace that holds them (DownloadManagerState); a condition that class
    /// lacks is taken from VisibleElementsState.
    /// </summary>
    public static class CommandStateManager
    {
        private const string FALLBACK = "VisibleElements";

        private static readonly Dictionary<string, Func<IPage, State>> conditions = ReadConditions();

        private static Dictionary<string, Func<IPage, State>> ReadConditions()
        {
            var result = new Dictionary<string, Func<IPage, State>>();
            foreach (Type type in typeof(CommandStateManager).Assembly.GetTypes().Where(t => t.Namespace == typeof(State).Namespace && t.Name.EndsWith("State")))
            {
                string group = type.Name.Substring(0, type.Name.Length - "State".Length);
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    var attribute = (EnableConditionAttribute)Attribute.GetCustomAttribute(method, typeof(EnableConditionAttribute));
                    if (attribute != null)
                        result[group + "," + attribute.Condition] = (Func<IPage, State>)Delegate.CreateDelegate(typeof(Func<IPage, State>), method);
                }
            }
            return result;
        }

        /// <summary>
        /// Evaluates the conditions of every tagged item of the strips, and of their drop-downs,
        /// for the page. A strip may be null.
        /// </summary>
        public static void Apply(IPage page, params ToolStrip[] strips)
        {
            foreach (ToolStrip strip in strips)
                if (strip != null)
                    Apply(page, strip.Items);
        }

        private static void Apply(IPage page, ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                string tag = item.Tag as string;
                if (tag != null && tag.IndexOf(',') != -1)
                {
                    State state = Evaluate(page, tag.Split(','));
                    item.Enabled = (state & State.Disabled) == 0;

                    bool? check = (state & State.Checked) != 0 ? true : (state & State.Unchecked) != 0 ? (bool?)false : null;
                    if (check.HasValue && item is ToolStripMenuItem)
                        ((ToolStripMenuItem)item).Checked = check.Value;
                    else if (check.HasValue && item is ToolStripButton)
                        ((ToolStripButton)item).Checked = check.Value;
                }

                var menu = item as ToolStripDropDownItem;
                if (menu != null)
                    Apply(page, menu.DropDownItems);
            }
        }

        /// <summary>
        /// Combines the results of the conditions: disabled when any is, checked when any is.
        /// A condition that throws, as one for another kind of page does, counts as disabled.
        /// </summary>
        private static State Evaluate(IPage page, string[] tokens)
        {
            State result = State.None;
            foreach (string name in tokens.Skip(1))
            {
                Func<IPage, State> condition;
                if (!conditions.TryGetValue(tokens[0] + "," + name, out condition) &&
                    !conditions.TryGetValue(FALLBACK + "," + name, out condition))
                    continue;

                try
                {
                    result |= condition(page);
                }
                catch (Exception)
                {
                    result |= State.Disabled;
                }
            }

            if ((result & State.Checked) != 0)
                result &= ~State.Unchecked;
            return result;
        }
    }
}
