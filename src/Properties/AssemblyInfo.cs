using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Download Manager")]
[assembly: AssemblyProduct("Download Manager")]
[assembly: ComVisible(false)]

// The version comes from VersionData, so the About dialog and the file agree.
[assembly: AssemblyVersion(VersionData.Version)]
[assembly: AssemblyFileVersion(VersionData.Version)]

[assembly: InternalsVisibleTo("Tests")]
