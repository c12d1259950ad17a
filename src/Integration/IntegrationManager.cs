using System.Collections.Generic;

namespace DWLManager.Integration
{
    /// <summary>
    /// Registry of the browser integrations read from the manifests.
    /// </summary>
    public static class IntegrationManager
    {
        private static readonly List<IntegrationAddin> integrations = new List<IntegrationAddin>();

        public static void RegisterIntegration(IntegrationAddin addin)
        {
            lock (integrations)
                integrations.Add(addin);
        }
    }
}
