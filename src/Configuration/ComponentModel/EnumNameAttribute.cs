using System;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Decorates the enum names for a localized value
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public sealed class EnumNameAttribute : Attribute
    {
        /// <summary>
        /// This holds a string-table key, not display text; EnumExtension looks it up through
        /// StringTable.GetString.
        /// </summary>
        private string name;
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumNameAttribute"/> class.
        /// </summary>
        public EnumNameAttribute(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Gets the localized value
        /// </summary>
        public override string ToString()
        {
            // ToString hands back the raw key, and callers turn it into localized text.
            return name;
        }
    }
}
