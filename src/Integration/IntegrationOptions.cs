using DWLManager.Configuration.ComponentModel;

namespace DWLManager.Integration
{
    /// <summary>
    /// Settings of the browser integrations. None is read yet, so the group has no page.
    /// </summary>
    [Options(Hidden = true)]
    public sealed class IntegrationOptions : Options
    {
    }
}
