namespace DWLManager.Startup.CommandLine
{
    /// <summary>
    /// The switches the program takes, such as "-url http://host/file.zip", "-minimize" and
    /// "-errorlog log.txt". A bare value is the URL.
    /// </summary>
    public sealed class CommandLineProperties
    {
        [CommandLine("url", Default = true)]
        public string Url { get; set; }

        [CommandLine("minimize")]
        public bool Minimize { get; set; }

        /// <summary>
        /// A file name inside the configuration folder, or a full path.
        /// </summary>
        [CommandLine("errorlog")]
        public string ErrorLog { get; set; }
    }
}
