using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

namespace DWLManager.Startup.CommandLine
{
    /// <summary>
    /// Defines a parser for handling command line switches
    /// </summary>
    public sealed class CommandLineParser
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandLineParser"/> class.
        /// </summary>
        public CommandLineParser()
        {
            Errors = new ErrorList();
        }

        /// <summary>
        /// Parses the specified type and arguments.
        /// </summary>
        /// <typeparam name="T">the data type referencing object properties</typeparam>
        /// <param name="args">The command line arguments</param>
        public T Parse<T>(string[] args) where T : class, new()
        {
            // The new() constraint guarantees a parameterless constructor, so every property not
            // given on the command line keeps its default.
            T instance = Activator.CreateInstance<T>();

            PropertyInfo defaultProperty;
            Dictionary<string, PropertyInfo> properties = ProcessType(typeof(T), out defaultProperty);
            PropertyInfo currentProperty = null;

            foreach (string arg in args)
            {
                // Quotes and spaces are stripped from both ends, and an argument that becomes
                // empty is skipped.
                string value = arg.Trim('"', ' ');
                if (value.Length == 0) continue;

                // A leading / or - marks a switch, so a positional value that starts with either
                // is read as a switch.
                if (value[0] == '/' || value[0] == '-')
                {
                    // A switch arriving while another switch still waits for its value is recorded
                    // as a missing value, and this new switch itself is then dropped.
                    if (currentProperty != null)
                    {
                        Errors.Add(new SwitchError(value, SwitchErrorType.MissingValue));
                        currentProperty = null;
                    }
                    else
                    {
                        PropertyInfo pi;
                        // Keys are stored lower-cased and the lookup is lower-cased too, so
                        // -URL matches the key url.
                        if (properties.TryGetValue(value.TrimStart('-', '/').ToLowerInvariant(), out pi))
                        {
                            // Boolean switches take no value; every other type waits for the next
                            // argument.
                            if (pi.PropertyType == typeof(bool))
                            {
                                pi.SetValue(instance, true, null);
                            }
                            else
                            {
                                currentProperty = pi;
                            }

                            // FoundSwitches is set by any recognized switch, which stops the
                            // bare-URL minimize rule in Program.
                            FoundSwitches = true;
                        }
                        else
                        {
                            Errors.Add(new SwitchError(value, SwitchErrorType.UnrecognizedSwitch));
                        }
                    }
                }
                else
                {
                    PropertyInfo pi = currentProperty;
                    // A value with no pending switch goes to the default property. Each further
                    // bare value overwrites that property again.
                    if (currentProperty == null)
                        pi = defaultProperty;
                    currentProperty = pi;

                    if (currentProperty != null)
                    {
                        object newValue = null;
                        try
                        {
                            // ChangeType uses the current culture, so number formats depend on it.
                            newValue = Convert.ChangeType(value, currentProperty.PropertyType);
                        }
                        catch
                        {
                            Errors.Add(new SwitchError(value, SwitchErrorType.InvalidArgumentType));
                            currentProperty = null;
                            continue;
                        }
                        
                        // The switch is satisfied, so the next bare value goes back to the default
                        // property.
                        currentProperty.SetValue(instance, newValue, null);
                        currentProperty = null;
                    }
                    else
                    {
                        Errors.Add(new SwitchError(value, SwitchErrorType.MissingSwitch));
                    }
                }
            }

            // A switch still waiting for a value at the end of the arguments is not reported; its
            // property keeps its default value.
            return instance;
        }

        private Dictionary<string, PropertyInfo> ProcessType(Type type, out PropertyInfo defaultProperty)
        {
            Dictionary<string, PropertyInfo> properties = new Dictionary<string, PropertyInfo>();
            defaultProperty = null;
            foreach (PropertyInfo member in type.GetProperties())
            {
                CommandLineAttribute attribute = Attribute.GetCustomAttribute(member, typeof(CommandLineAttribute)) as CommandLineAttribute;
                if (attribute != null)
                {
                    // Add throws ArgumentException when two attributes share a key, ignoring case.
                    properties.Add(
                        attribute.Key.ToLower(),
                        member);

                    // When several properties are marked Default, the last one found wins.
                    if (attribute.Default)
                    {
                        defaultProperty = member;
                    }
                }
            }

            return properties;
        }

        /// <summary>
        /// Gets the errors that occured during parsing.
        /// </summary>
        /// <value>The errors.</value>
        public ErrorList Errors
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether we found switches
        /// </summary>
        public bool FoundSwitches
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Represents an error that occured during command line switch processing
    /// </summary>
    public sealed class ErrorList : System.Collections.Generic.List<SwitchError>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorList"/> class.
        /// </summary>
        public ErrorList() { }

        /// <summary>
        /// Returns a formatted list of the errors.
        /// </summary>
        public override string ToString()
        {
            // The header line comes first, then one line per error in the order the errors were
            // found.
            StringBuilder sb = new StringBuilder("Unable to read command line parameters:" + "\r\n");
            foreach (SwitchError error in this)
            {
                sb.AppendLine(error.ToString());
            }

            return sb.ToString();
        }
    }

    /// <summary>
    /// Defines an error during switch processing
    /// </summary>
    public class SwitchError
    {
        private const string ERROR_FORMAT = "Type={0};Source={1}";

        internal SwitchError(string source, SwitchErrorType errorType)
        {
            this.Source = source;
            this.ErrorType = errorType;
        }

        /// <summary>
        /// Gets the source of the error.
        /// </summary>
        /// <value>The source.</value>
        public string Source
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of the error.
        /// </summary>
        /// <value>The type of the error.</value>
        public SwitchErrorType ErrorType
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a formatted error string
        /// </summary>
        public override string ToString()
        {
            // This gives a line such as "Type=UnrecognizedSwitch;Source=-x".
            return string.Format(ERROR_FORMAT, ErrorType.ToString(), Source);
        }
    }
}
