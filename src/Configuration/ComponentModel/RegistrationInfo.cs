using System;

namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Contains the settings required to save the class
    /// </summary>
    public sealed class RegistrationInfo
    {
        /// <summary>
        /// The constructor is internal, so code outside this assembly can read registration
        /// settings but cannot create them.
        /// </summary>
        internal RegistrationInfo() { }

        /// <summary>
        /// Gets or sets the id used to define the file type
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the category the file type is saved under
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets the long name displayed in the file menu view
        /// </summary>
        public string LongName { get; set; }

        /// <summary>
        /// Gets or sets the short name displayed in the file menu view
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it should be hidden in the view
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        public bool Hidden { get; set; }

        /// <summary>
        /// Instance is internal, so the options object stays hidden from the public surface while
        /// this assembly can still reach it.
        /// </summary>
        internal Options Instance { get; set; }
    }
}
