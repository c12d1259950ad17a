using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DWLManager.Core.Runtime
{
    /// <summary>
    /// Small helpers on strings, sequences and controls used across the program.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Matches a wildcard pattern, where * stands for any run of characters and ? for one,
        /// ignoring case. A null or empty pattern matches nothing.
        /// </summary>
        public static bool Like(this string value, string pattern)
        {
            if (value == null || string.IsNullOrEmpty(pattern))
                return false;

            string expression = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(value, expression, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// Tells whether the value matches the item's string, which may hold wildcards.
        /// </summary>
        public static bool Slike(this IStringComparable item, string value)
        {
            return value.Like(item.StringValue);
        }

        public static string InvariantFormat(this string format, params object[] args)
        {
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>
        /// Runs the action only on the items the predicate accepts.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action, Func<T, bool> predicate)
        {
            foreach (T item in items)
                if (predicate(item))
                    action(item);
        }

        /// <summary>
        /// Runs the method on the control's thread. A control that is disposed, or has no handle
        /// yet while called from another thread, is skipped.
        /// </summary>
        public static void SafeExecute(this Control control, MethodInvoker method)
        {
            if (control == null || control.IsDisposed)
                return;

            try
            {
                if (control.InvokeRequired)
                    control.Invoke(method);
                else
                    method();
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
