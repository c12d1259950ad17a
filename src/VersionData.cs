/// <summary>
/// Provides descriptive information for the current assembly.
/// </summary>
public static class VersionData
{
    /// <summary>
    /// Gets the assembly version.
    /// </summary>
    public const string Version = "1.1.0.0";
}
