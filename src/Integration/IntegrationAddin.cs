using System.Drawing;

namespace DWLManager.Integration
{
    /// <summary>
    /// A browser integration as a manifest describes it.
    /// </summary>
    public sealed class IntegrationAddin
    {
        /// <summary>
        /// The values are set only here. The setters are private, so they stay fixed for the
        /// object's life.
        /// </summary>
        public IntegrationAddin(string browserName, Image browserImage, string description, IBrowserIntegration integration)
        {
            BrowserName = browserName;
            BrowserImage = browserImage;
            Description = description;
            Integration = integration;
        }

        public string BrowserName { get; private set; }

        public Image BrowserImage { get; private set; }

        public string Description { get; private set; }

        public IBrowserIntegration Integration { get; private set; }
    }
}
