// Namespaces that files import but that hold no type the program uses yet. Each is declared here
// so that those using lines compile.
namespace DWLManager.Configuration.ComponentModel.Design { }
namespace DWLManager.ControlLibrary { }
namespace DWLManager.Shared { }
namespace DWLManager.FtpManager.Network { }
namespace DWLManager.Workspace.ConnectionProvider.Raw { }
namespace DWLManager.DownloadManager.Downloading { }
