using System;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Defines the attribute for categorization and how to save the property
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class OptionsAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptionsAttribute"/> class.
        /// </summary>
        public OptionsAttribute() { }

        /// <summary>
        /// Returns the OptionsAttribute from the the property
        /// </summary>
        /// <param name="mi"></param>
        public static OptionsAttribute GetAttribute(System.Reflection.MemberInfo mi)
        {
            return (OptionsAttribute)Attribute.GetCustomAttribute(mi, typeof(OptionsAttribute));
        }

        /// <summary>
        /// Gets or sets the short name displayed in the file menu view
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Gets or sets the long name displayed in the file menu view
        /// </summary>
        public string LongName { get; set; }

        /// <summary>
        /// Gets or sets the category the file type is saved under
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it should be Hidden when saving/reading
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool Hidden { get; set; }
    }
}
