using System;
using System.Collections.Generic;
using System.Linq;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Represents an option that can be configured by user or by system.
    /// </summary>
    public abstract class Options : ICloneable
    {
        private List<string> enabledValues;

        protected Options ( )
        {
            enabledValues = new List<string> ();
        }

        /// <summary>
        /// The interface clone is shallow and shares the enabled-values list, unlike the public
        /// Clone.
        /// </summary>
        object ICloneable.Clone ( )
        {
            return MemberwiseClone ();
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public Options Clone ( )
        {
            Options options = (Options)MemberwiseClone ();
            // The public Clone gives the copy a list of its own, holding the same enabled values.
            options.enabledValues = new List<string> ( enabledValues );

            return options;
        }


        /// <summary>
        /// Adds a value to enabled values list
        /// </summary>
        /// <remarks>Return False if <paramref name="value"/> already exits in list</remarks>
        public bool AddEnabledValue ( string value )
        {
            bool exists = enabledValues.Contains ( value );
            if ( !exists )
                enabledValues.Add ( value );

            // Returns true only when the value was newly added, so duplicates are refused.
            return !exists;
        }

        public bool RemoveEnabledValue ( string value )
        {
            return enabledValues.Remove ( value );
        }

        public string[] ObtainEnabledValues ( )
        {
            return enabledValues.ToArray ();
        }

        public bool IsEnabled ( string value )
        {
            return enabledValues.Contains ( value );
        }

        public IEnumerable<string> IterateEnableValues()
        {
            // Exposes the live list, so changes made later show through the enumeration.
            return enabledValues;
        }

        /// <summary>
        /// Assigns multiple values on enabled values list
        /// </summary>
        /// <param name="values">splitted value by ',' character</param>
        public void ReadEnabledValues(string values)
        {
            enabledValues.Clear();
            if (!string.IsNullOrEmpty(values))
                enabledValues.AddRange(values.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
