/*
 * Keeps option groups (subclasses of ComponentModel.Options) that are registered by type, fills
 * each one from a single XML file, and writes all of them back to that file. Register makes one
 * instance per type and stores it under a Guid key. Query hands back that same instance, loading
 * it from the file the first time, and caches it in Options. Save writes every cached group into
 * one Configuration element. The folder path, encoding and error actions are kept in
 * ApplicationRegistry, and a group must be registered before its first Query; Initialize needs
 * RecoveryOptions to be registered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DWLManager.Configuration.Presentation;
using DWLManager.Startup.Resources;

namespace DWLManager.Configuration
{
    public static class Config
    {
        /// <summary>
        /// The same file name is used in the configured folder and in the default folder fallbacks.
        /// </summary>
        private const string FILE_NAME = "config2.xml";

        private static object syncRoot = new object();

        #region Properties and Fields

        // App Configuration
        internal static string ConfigPath
        {
            // Every read creates the folder if it is missing, so Query, Save and the dialogs can
            // rely on it being there.
            get
            {
                // A stored value with neither a drive colon nor a root is taken as encoded with
                // special-folder names and expanded here. With no registry value the default
                // folder is used.
                string path = DecodeFolderPath(
                    ApplicationRegistry.GetValue<string>(
                        "ConfigFileLocation", GetDefaultDirectory().FullName));

                EnsureExists(new DirectoryInfo(path));

                return path;
            }
            set
            {
                // The value is stored in encoded form, so a read gets it back lowercased and with
                // special folders expanded.
                ApplicationRegistry.SetValue("ConfigFileLocation", EncodeFolderPath(value));
            }
        }

        internal static OnSaveErrorAction OnSaveErrorAction
        {
            get
            {
                // The value is stored as an int; ShowChangePathDialog is used when the registry
                // has no value.
                return (OnSaveErrorAction)ApplicationRegistry.GetValue<int>("OnSaveErrorAction", (int)OnSaveErrorAction.ShowChangePathDialog);
            }
            set
            {
                ApplicationRegistry.SetValue("OnSaveErrorAction", (int)value);
            }
        }

        internal static OnLoadErrorAction OnLoadErrorAction
        {
            get
            {
                return (OnLoadErrorAction)ApplicationRegistry.GetValue<int>("OnLoadErrorAction", (int)OnLoadErrorAction.ShowChangePathDialog);
            }
            set
            {
                ApplicationRegistry.SetValue("OnLoadErrorAction", (int)value);
            }
        }

        internal static int ConfigEncoding
		{
            get
            {
                // This is a code page number and defaults to UTF-8's. It is used for both reading
                // and writing, so the file must be read with the code page it was written in.
                return ApplicationRegistry.GetValue<int>("ConfigEncoding", Encoding.UTF8.CodePage);
            }
            set
            {
                ApplicationRegistry.SetValue("ConfigEncoding", value);
            }
        }

        /// <summary>
        /// Holds one instance per key. It is filled only by Query, and its values are what
        /// InternalSave writes.
        /// </summary>
        internal static Dictionary<Guid, ComponentModel.Options> Options { get; private set; }

        /// <summary>
        /// Stays null until the first Register call.
        /// </summary>
        public static List<ComponentModel.RegistrationInfo> RegisteredOptions
        {
            get;
            private set;
        }

		#endregion

        #region Public Methods

        /// <summary>
        /// Loads the recovery group early, so any load error handling or dialog for it happens here
        /// and not on a later first read.
        /// </summary>
        public static void Initialize()
        {
            Query<RecoveryOptions>();
        }

        public static bool Register<T>() where T : ComponentModel.Options, new ()
        {
            return Register(typeof(T));
        }

        /// <summary>
        /// Synchronized on a static method takes the lock on the Config type, which Query(Guid)
        /// also takes, so registering and querying never interleave. A type without
        /// OptionsAttribute is skipped and false is returned. A type registered twice gets two
        /// entries, and Query uses the first.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool Register(Type type)
        {
            if (RegisteredOptions == null)
                RegisteredOptions = new List<ComponentModel.RegistrationInfo>();

            var attribute = Attribute.GetCustomAttribute(type,
                typeof(ComponentModel.OptionsAttribute)) as ComponentModel.OptionsAttribute;

            if (attribute != null)
                RegisteredOptions.Add(new ComponentModel.RegistrationInfo
                    {
                        Category = attribute.Category,
                        ShortName = attribute.ShortName,
                        LongName = attribute.LongName,
                        Instance = (ComponentModel.Options)Activator.CreateInstance(type),
                        Hidden = attribute.Hidden,
                        Id = KeyOf(type)
                    });

            return (attribute != null);
        }

        public static T Query<T>() where T : ComponentModel.Options, new ()
        {
            // KeyCache<T>.Key comes from KeyOf, the same function Register uses for Id, so the two
            // keys match.
            return (T) Query(KeyCache<T>.Key);
        }

        /// <summary>
        /// Computes a group's key once per type, since Query is called on every read of a
        /// setting.
        /// </summary>
        private static class KeyCache<T>
        {
            public static readonly Guid Key = KeyOf(typeof(T));
        }

        /// <summary>
        /// On the first call for a key, the group's registration is looked up, and First throws if
        /// there is none. The file is read only when the application's registry key exists, so on a
        /// first run the defaults are kept and no dialog appears. A missing file goes to
        /// ProcessLoadError. The result is cached even after that, so the error is handled once per
        /// group. A parse exception from LoadConfig is not caught, and the group is not cached.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static ComponentModel.Options Query(Guid key)
        {
            if (Options == null)
                Options = new Dictionary<Guid, ComponentModel.Options>();

            ComponentModel.Options result = null;

            if (!Options.TryGetValue(key, out result))
            {
                ComponentModel.RegistrationInfo info = RegisteredOptions.First(i => i.Id == key);
                result = info.Instance;

                if (ApplicationRegistry.IsKeyExists() &&
                    !LoadConfig(Path.Combine(ConfigPath, FILE_NAME), result))
                {
                    result = ProcessLoadError(result);
                }

                Options.Add(key, result);
            }

            return result;
        }

        /// <summary>
        /// The key of an option group. Mono gives every type without a Guid attribute the empty
        /// GUID, so there the key is made from the type's full name.
        /// </summary>
        internal static Guid KeyOf(Type type)
        {
            // An MD5 hash is 16 bytes, the exact length Guid(byte[]) takes, so the same full name
            // gives the same key on every run.
            if (type.GUID != Guid.Empty)
                return type.GUID;

            using (MD5 md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(type.FullName)));
        }

        public static DirectoryInfo InitializeDefaultDirectory()
        {
            DirectoryInfo defaultDirectory = GetDefaultDirectory();
            EnsureExists(defaultDirectory);
            return defaultDirectory;
        }

        public static void Save()
        {
            // Reading ConfigPath here creates the folder if needed. Any exception from writing is
            // handled by ProcessSaveError, and exceptions raised there reach the caller.
            FileInfo file = new FileInfo(Path.Combine(ConfigPath, FILE_NAME));

            try
            {
                //try to save
                InternalSave(file);
            }
            catch (Exception)
            {
                //Some exception occured
                ProcessSaveError();
            }
        }

        public static void Update()
        {
            // Only raises ConfigurationChanged; nothing is saved.
            OnConfigurationChanged();
        }

        #endregion

        #region Internal Methods

        internal static DirectoryInfo GetDefaultDirectory()
        {
            return new DirectoryInfo(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                "VeldaRia Download Manager"));
        }

        internal static void EnsureExists(DirectoryInfo dir)
        {
            // Downloads is created only together with a new folder. An existing folder without it
            // is left unchanged.
            if (!dir.Exists)
            {
                dir.Create();
                dir.CreateSubdirectory("Downloads");
            }
        }

        #endregion

        #region Private Methods

        private static string EncodeFolderPath(string path)
        {
            // A path without a drive colon is already encoded, or has no drive as on Linux, so it
            // is returned unchanged.
            if (path.IndexOf(':') == -1)
                return path;

            // The path is lowercased because StringBuilder.Replace is case-sensitive and the
            // folder paths below are lowercased too. For example, with Personal at D:\Docs,
            // "D:\Docs\Dwl" becomes "d:\docs\dwl" and then the folder's enum name followed by
            // "\dwl".
            StringBuilder encoded = new StringBuilder(path.ToLower());

            foreach (int folder in SpecialFoldersDescending())
            {
                string folderName = ((Environment.SpecialFolder)folder).ToString();
                string folderPath = Environment.GetFolderPath((Environment.SpecialFolder)folder).ToLower();
                // Empty folder paths, for folders the system does not have, are skipped because
                // Replace throws on an empty old value.
                if (folderPath.Length > 0)
                    encoded.Replace(folderPath, folderName);
            }

            return encoded.ToString();
        }

        private static string DecodeFolderPath(string path)
        {
            // A drive colon or a root, as a Linux path has, means the path was never encoded.
            if ((path.IndexOf(':') != -1) || Path.IsPathRooted(path))
                return path;

            StringBuilder decoded = new StringBuilder(path);

            // Names are expanded in the order encoding used, so a name such as
            // CommonApplicationData goes before the ApplicationData it contains.
            foreach (int folder in SpecialFoldersDescending())
            {
                string folderName = ((Environment.SpecialFolder)folder).ToString();
                // The expanded path is lowercased to match what encoding produced.
                decoded.Replace(folderName, Environment.GetFolderPath((Environment.SpecialFolder)folder).ToLower());
            }

            return decoded.ToString();
        }

        /// <summary>
        /// Special folders in descending enum order, in which encoding replaces them and decoding
        /// expands them. The order decides which name wins when one folder path contains another.
        /// </summary>
        private static IEnumerable<int> SpecialFoldersDescending()
        {
            return ((int[])Enum.GetValues(typeof(Environment.SpecialFolder))).OrderByDescending(n => n);
        }
        #endregion

        #region Methods, Serializaton and Events

        /// <summary>
        /// Returns false only when the file does not exist. An existing file is read with the
        /// ConfigEncoding code page, and reader or serializer exceptions reach the caller. Each
        /// group's first Query reads the whole file again for that one instance.
        /// </summary>
        private static bool LoadConfig(string fileName, ComponentModel.Options instance)
        {
            var configFile = new FileInfo(fileName);

            if (configFile.Exists)
            {
                using (StreamReader reader = new StreamReader(
                           configFile.FullName, Encoding.GetEncoding(ConfigEncoding)))
                {
                    using (XmlReader xml = XmlReader.Create(reader))
                    {
                        var serializer = new OptionsSerializer();
                        serializer.Read(instance, xml);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// TryLoadFromDefault reads from the default folder without changing ConfigPath, and shows
        /// the dialog only if that also finds no file. Any action other than the two handled here
        /// keeps the instance as constructed.
        /// </summary>
        private static ComponentModel.Options ProcessLoadError(ComponentModel.Options instance)
        {
            switch (OnLoadErrorAction)
            {
                case OnLoadErrorAction.TryLoadFromDefault:
                    DirectoryInfo defaultDir = GetDefaultDirectory();
                    string cfile = Path.Combine(defaultDir.FullName, FILE_NAME);

                    if (LoadConfig(cfile, instance))
                        return instance;

                    return ShowChangePathDialog(instance);

                case OnLoadErrorAction.ShowChangePathDialog:
                    return ShowChangePathDialog(instance);

                default:
                    return instance;
            }
        }

        /// <summary>
        /// Choosing OK stores the chosen folder in the registry before it is read. If no file is
        /// found there, the reset below replaces that folder.
        /// </summary>
        private static ComponentModel.Options ShowChangePathDialog(ComponentModel.Options instance)
        {
            FilePathDialog dialog = new FilePathDialog();
            dialog.DialogTitle = StringTable.GetString("Config.ChangeFileFolder");
            dialog.Description = StringTable.GetString("Config.UnableToLoad");
            dialog.SelectedPath = ConfigPath;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                ConfigPath = dialog.SelectedPath;
                string cfile = Path.Combine(dialog.SelectedPath, FILE_NAME);

                if (LoadConfig(cfile, instance))
                    return instance;
            }

            // On cancel or a failed load, the path is reset to the default folder and the options
            // are read from there; with no file there, the current options are written, so the
            // next start finds one.
            ConfigPath = GetDefaultDirectory().FullName;
            if (!LoadConfig(Path.Combine(ConfigPath, FILE_NAME), instance))
                Save();
            return instance;
        }

        /// <summary>
        /// The file is overwritten, not appended to. The root element carries Version 2, and each
        /// cached group is written in the dictionary's order.
        /// </summary>
        private static void InternalSave(FileInfo file)
        {
            using (StreamWriter writer = new StreamWriter(file.FullName, false,
                                                          Encoding.GetEncoding(ConfigEncoding)))
            {
                using (XmlWriter xml = XmlWriter.Create(writer))
                {
                    xml.WriteStartElement("Configuration");
                    xml.WriteAttributeString("Version", "2");

                    var serializer = new OptionsSerializer();

                    foreach (ComponentModel.Options options in Options.Values)
                        serializer.Write(options, xml);

                    xml.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// A failure during the retry save is not caught here, so it reaches Save's caller. If the
        /// dialog is cancelled, nothing is written. SaveDefaultLocation writes to the default
        /// folder but leaves ConfigPath unchanged. Any other action lets the error pass silently.
        /// </summary>
        private static void ProcessSaveError()
        {
            switch (OnSaveErrorAction)
            {
                case OnSaveErrorAction.ShowChangePathDialog:

                    FilePathDialog dialog = new FilePathDialog();
                    dialog.DialogTitle = StringTable.GetString("Config.ChangeFileFolder");
                    dialog.Description = StringTable.GetString("Config.UnableToSave");
                    dialog.SelectedPath = ConfigPath;

                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        ConfigPath = dialog.SelectedPath;
                        InternalSave(new FileInfo(Path.Combine(ConfigPath, FILE_NAME)));
                    }

                    break;

                case OnSaveErrorAction.SaveDefaultLocation:

                    InternalSave(new FileInfo(Path.Combine(
                         GetDefaultDirectory().FullName, FILE_NAME)));

                    break;
            }
        }

        public static event EventHandler ConfigurationChanged;

        private static void OnConfigurationChanged()
        {
            // The event is static, so the sender is null.
            if (ConfigurationChanged != null)
                ConfigurationChanged(null, EventArgs.Empty);
        }

        #endregion
    }
}
