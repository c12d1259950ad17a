namespace DWLManager.Integration
{
    /// <summary>
    /// An integration of the program with a web browser, listed in a manifest.
    /// </summary>
    public interface IBrowserIntegration
    {
    }
}
