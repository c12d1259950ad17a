using System;

namespace DWLManager.Startup.CommandLine
{
    /// <summary>
    /// Names the switch that sets a property. The Default property takes a value given without a
    /// switch.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = false, AllowMultiple = false)]
    public sealed class CommandLineAttribute : Attribute
    {
        public CommandLineAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public bool Default { get; set; }
    }

    /// <summary>
    /// What is wrong with a command-line argument.
    /// </summary>
    public enum SwitchErrorType
    {
        /// <summary>
        /// A switch that takes a value is followed by another switch.
        /// </summary>
        MissingValue,

        /// <summary>
        /// No property has that switch.
        /// </summary>
        UnrecognizedSwitch,

        /// <summary>
        /// The value cannot be converted to the property's type.
        /// </summary>
        InvalidArgumentType,

        /// <summary>
        /// A value without a switch, and no default property.
        /// </summary>
        MissingSwitch
    }
}
