using System;
using System.Collections.Generic;
using System.Text;
using DWLManager.Core.Runtime;
using System.Reflection;
using DWLManager.Startup.Resources;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Extends enum type to obtain the localized display names
    /// </summary>
    public static class EnumExtension
    {
        /// <summary>
        /// Gets the display names.
        /// </summary>
        /// <param name="enumeration">The enumeration.</param>
        /// <returns></returns>
        public static IList<ValuePair<string, int>> GetDisplayNames(this Enum enumeration)
        {
            // GetType gives the concrete enum type, so the list covers every decorated member of
            // that enum, not only the value passed in.
            return GetDisplayNames(enumeration.GetType());
        }

        /// <summary>
        /// Gets the display names.
        /// </summary>
        /// <param name="enumType">Type of the enum.</param>
        /// <returns></returns>
        public static IList<ValuePair<string, int>> GetDisplayNames(Type enumType)
        {
            List<ValuePair<string, int>> names = new List<ValuePair<string, int>>();
            // Public static fields of an enum type are its members, so value__ (an instance field)
            // is never visited.
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                Attribute attribute = Attribute.GetCustomAttribute(field, typeof(EnumNameAttribute));
                EnumNameAttribute enumAttribute = attribute as EnumNameAttribute;
                // Members without EnumNameAttribute are left out, so the list can be shorter than
                // the enum and is empty when no member is decorated.
                if (attribute != null)
                {
                    names.Add(
                        new ValuePair<string,int>(
                        StringTable.GetString(enumAttribute.ToString()),
                        (int)field.GetValue(null)));
                }
            }

            return names;
        }

        /// <summary>
        /// Gets the display string
        /// </summary>
        /// <param name="enumeration">The enumeration.</param>
        /// <returns></returns>
        public static string ToDisplayString(this Enum enumeration)
        {
            // A combination of flags or an undefined value does not format as a single member
            // name, so GetField finds nothing for it.
            FieldInfo field = enumeration.GetType().GetField(enumeration.ToString(), BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                // An undefined value gives an empty string rather than its number.
                return string.Empty;
            }

            Attribute attribute = Attribute.GetCustomAttribute(field, typeof(EnumNameAttribute));
            EnumNameAttribute enumAttribute = attribute as EnumNameAttribute;
            // Without the attribute the member's own name is shown, unlocalized.
            return (enumAttribute == null) ? enumeration.ToString() : StringTable.GetString(enumAttribute.ToString());
        }

        /// <summary>
        /// Returns a value indicating if the provided enumeration has a display name associated.
        /// </summary>
        /// <param name="enumeration">The enumeration.</param>
        /// <returns></returns>
        public static bool HasDisplayName(this Enum enumeration)
        {
            // This uses the same lookup as ToDisplayString, so an undefined or combined value
            // reports false.
            FieldInfo field = enumeration.GetType().GetField(enumeration.ToString(), BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                return false;
            }

            Attribute attribute = Attribute.GetCustomAttribute(field, typeof(EnumNameAttribute));
            return attribute != null;
        }
    }
}
