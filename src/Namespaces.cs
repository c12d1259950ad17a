// Namespaces that files import but that hold no type the program uses yet. Each is declared here
// so that those using lines compile.
namespace DWLManager.Configuration.ComponentModel.Design { }
namespace DWLManager.ControlLibrary { }
namespace DWLManager.Shared { }
namespace DWLManager.FtpManager.Network { }
namespace DWLManager.Workspace.ConnectionProvider.Raw { }
namespace DWLManager.DownloadManager.Downloading { }
namespace DWLManager.DownloadManager.Connection { }
namespace DWLManager.DownloadManager.Logging { }
namespace DWLManager.DownloadManager.Network.Connection.Http.Monitoring { }
namespace DWLManager.Net { }
namespace DWLManager.HostManager.Configuration.Services { }
namespace DWLManager.Threading { }
namespace DWLManager.Converters { }
namespace DWLManager.Core.Misc { }
namespace DWLManager.Core.Serializer { }
namespace DWLManager.DownloadManager.UserInterface.Controls { }
namespace DWLManager.DownloadManager.Conversion { }
namespace DWLManager.DownloadManager.Linking { }
namespace DWLManager.DownloadManager.Scheduling { }
namespace DWLManager.Integration.Attributes { }
namespace DWLManager.Integration.Services { }
namespace DWLManager.Core.Security { }
