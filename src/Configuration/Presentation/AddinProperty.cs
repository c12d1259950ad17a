namespace DWLManager.Configuration.Presentation
{
    using System;

    /// <summary>
    /// Provides access to addin's user options.
    /// </summary>
    public sealed class AddinProperty
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddinProperty"/> class.
        /// </summary>
        public AddinProperty()
        {
            // The constructor sets nothing, so Name and both callbacks stay null until the creator
            // assigns them.
            return;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the get callback.
        /// </summary>
        public Func<Object> GetValueCallBack { get; set; }

        /// <summary>
        /// Gets or sets the callback that accepts a bool value to enable or disable the addin.
        /// </summary>
        public Func<Boolean, Boolean> EnableCallBack { get; set; }

        #endregion
    }
}
