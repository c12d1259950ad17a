using System;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Decorates a property to define how the property is saved
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class SaveRuleAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveRuleAttribute"/> class.
        /// </summary>
        public SaveRuleAttribute() { }

        /// <summary>
        /// Returns the SaveRuleAttribute from the the property
        /// </summary>
        /// <param name="mi"></param>
        public static SaveRuleAttribute GetAttribute(System.Reflection.MemberInfo mi)
        {
            // Attribute.GetCustomAttribute returns null when the member has no SaveRuleAttribute,
            // so callers get null rather than an exception. AllowMultiple is false, so at most one
            // attribute can match and the lookup never meets an ambiguous match.
            return (SaveRuleAttribute)Attribute.GetCustomAttribute(mi, typeof(SaveRuleAttribute));
        }

        /// <summary>
        /// Gets or sets a value indicating whether to ignore the property. Setting this value to true will override the other properties
        /// </summary>
        public bool Ignore { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the property should only be saved when enabled
        /// </summary>
        public bool OnlyEnabled { get; set; }

        /// <summary>
        /// Defines whether the object should be added or updated
        /// </summary>
        public SaveRule Rule { get; set; }

        /// <summary>
        /// if <see cref="Rule"/> is <see cref="SaveRule.Add"/> and the type passed is an array then this createType will determin what type to create for each array's value. Value is ignored if there are no children with the id match
        /// </summary>
        public Type ChildType { get; set; }
    }
}
