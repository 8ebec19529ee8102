/*
 * Loads the service's settings from two INI files into static fields that the rest of the program
 * reads. LoadiniVaues is the entry point. It reads the main file, then LoadPaths reads both files.
 * LoadConfigrations and LoadRegisteredServers draw on the main file, and LoadInterface on the
 * monitor file. DeleteiniItem removes one value from the main file and writes the file back to
 * disk.
 */
namespace winServiceAndWindowsInterface
{
    public struct structConfig
    {
        // The config key first, the built-in path otherwise.
        public static string ConfigrationsFile = System.Configuration.ConfigurationSettings.AppSettings["winServiceAndWindowsInterface.structConfig.ConfigrationsFile"] ?? "C:\\Server1\\Settings\\inf.ini";
        public static string MonitorConfigrationsFile = System.Configuration.ConfigurationSettings.AppSettings["winServiceAndWindowsInterface.structConfig.MonitorConfigrationsFile"] ?? "C:\\Server1\\Settings\\MonitorConfigrations.ini";
        /// <summary>
        /// These start empty and are replaced by ReadIni results; until LoadiniVaues runs, every
        /// field below keeps its default value.
        /// </summary>
        public static IniStructure ini = new IniStructure();
        public static IniStructure iniInterface = new IniStructure();
        public static string XmlSendFolder;
        public static string XmlReciveFolder;
        public static string SendFaxFolder;
        public static string LogFilesFolder;
        //Log Files 
        public static string FaxLogFile;
        public static string SentFilesLogFile;
        public static string DebugFile;
        public static string DetailedLogFile;
        public static int DueTime;
        public static int Interval;
        public static int RegisteredDueTime;
        public static int RegisteredInterval;
        public static int FaxDue;
        public static int FaxInterval;
        public static int FaxRetryTimes;
        public static int RetryTimes;
        public static string DetailsPath;
        public static string prifePath;
        public static string skinPath;
        public static string skinServiceRunningIconPath;
        public static string skinServiceStopIconPath;
        public static string skinCloseBmpPath;
        public static string interfacedbConnectionString;
        public static bool CloseClickable;
        public static bool TitleClickable;
        public static bool ContentClickable;
        public static bool EnableSelectionRectangle;
        public static bool KeepVisibleOnMousOver;
        public static bool ReShowOnMouseOver;
        public static int TimeToShow;
        public static int TimeToStay;
        public static int TimeToHide;

        /// <summary>
        /// Both lists are filled side by side, so the same position in each list describes one
        /// server.
        /// </summary>
        public static System.Collections.ArrayList registeredServersIPs = new System.Collections.ArrayList();
        public static System.Collections.ArrayList registeredServersNames = new System.Collections.ArrayList();
        private static void LoadPaths()
        {
            ini = IniStructure.ReadIni(ConfigrationsFile);
            XmlSendFolder = ini.GetValue("Paths", "XmlSendFolder");
            XmlReciveFolder = ini.GetValue("Paths", "XmlReciveFolder");
            SendFaxFolder = ini.GetValue("Paths", "SendFaxFolder");
            LogFilesFolder = ini.GetValue("Paths", "LogFilesFolder");
            //Load Log files path
            FaxLogFile = ini.GetValue("Paths", "FaxLogFile");
            SentFilesLogFile = ini.GetValue("Paths", "SentFilesLogFile");
            DebugFile = ini.GetValue("Paths", "DebugFile");
            DetailedLogFile = ini.GetValue("Paths", "DetailedLogFile");
            iniInterface = IniStructure.ReadIni(MonitorConfigrationsFile);
            DetailsPath = iniInterface.GetValue("Paths", "DetailsPath");
            prifePath = iniInterface.GetValue("Paths", "prifePath");
            skinPath = iniInterface.GetValue("Paths", "skinPath");
            // Each icon and bitmap path is the skin folder plus a fixed file name, so a skinPath
            // of D:\Skin gives D:\Skin\Running.ico.
            skinServiceRunningIconPath = skinPath + "\\Running.ico";
            skinServiceStopIconPath = skinPath + "\\Stop.ico";
            skinCloseBmpPath = skinPath + "\\close.bmp";
        }
        private static void LoadConfigrations()
        {
            // int.Parse throws a FormatException on any value that is not a whole number, and that
            // throw stops the load partway, leaving the fields set before it in place.
            DueTime = int.Parse(ini.GetValue("Configrations", "DueTime"));
            Interval = int.Parse(ini.GetValue("Configrations", "Interval"));
            RetryTimes = int.Parse(ini.GetValue("Configrations", "RetryTimes"));
            RegisteredDueTime = int.Parse(ini.GetValue("Configrations", "RegisteredDueTime"));
            RegisteredInterval = int.Parse(ini.GetValue("Configrations", "RegisteredInterval"));
            FaxRetryTimes = int.Parse(ini.GetValue("Fax", "FaxRetryTimes"));
            FaxDue = int.Parse(ini.GetValue("Fax", "FaxDue"));
            FaxInterval = int.Parse(ini.GetValue("Fax", "FaxInterval"));

        }
        private static void LoadRegisteredServers()
        {
            // The key count of the RegisteredServers section sets how many positions are read,
            // while the values come by section position 3 and 4 rather than by name. Entries are
            // appended and the lists are not cleared here, so a second load adds the servers
            // again.
            for (int i = 0; i < ini.GetKeys("RegisteredServers").Length; i++)
            {
                registeredServersIPs.Add(ini.GetValue(3, i));
                registeredServersNames.Add(ini.GetValue(4, i));
            }
        }
        private static void LoadInterface()
        {
            // bool.Parse accepts True or False in any letter case and throws on anything else.
            CloseClickable = bool.Parse(iniInterface.GetValue("Interface", "CloseClickable"));
            TitleClickable = bool.Parse(iniInterface.GetValue("Interface", "TitleClickable"));
            ContentClickable = bool.Parse(iniInterface.GetValue("Interface", "ContentClickable"));
            EnableSelectionRectangle = bool.Parse(iniInterface.GetValue("Interface", "EnableSelectionRectangle"));
            KeepVisibleOnMousOver = bool.Parse(iniInterface.GetValue("Interface", "KeepVisibleOnMousOver"));
            ReShowOnMouseOver = bool.Parse(iniInterface.GetValue("Interface", "ReShowOnMouseOver"));
            TimeToShow = int.Parse(iniInterface.GetValue("Interface", "TimeToShow"));
            TimeToStay = int.Parse(iniInterface.GetValue("Interface", "TimeToStay"));
            TimeToHide = int.Parse(iniInterface.GetValue("Interface", "TimeToHide"));
            // This writes into StructDisplayInfo, which is state held outside this struct.
            StructDisplayInfo.LastID = int.Parse(iniInterface.GetValue("Interface", "LastID"));
            interfacedbConnectionString = iniInterface.GetValue("Configrations", "interfacedbConnectionString");

        }
        /// <summary>
        /// Finds the first key in Category whose value, read by section position CategoryIndex,
        /// equals ItemValue exactly, so Category and CategoryIndex must name the same section. On a
        /// match it deletes that key, saves the whole main file and returns the key's position; for
        /// values a and b with ItemValue b, that is 1. With no match nothing is written and it
        /// returns -1.
        /// </summary>
        public static int DeleteiniItem(string Category, int CategoryIndex, string ItemValue)
        {
            for (int i = 0; i < ini.GetKeys(Category).Length; i++)
            {
                if (ini.GetValue(CategoryIndex, i) == ItemValue)
                {
                    ini.DeleteValue(Category, ini.GetKeyName(CategoryIndex, i));
                    IniStructure.WriteIni(ini, ConfigrationsFile);
                    return i;
                }
            }
            return -1;
        }
        public static void LoadiniVaues()
        {
            ini = IniStructure.ReadIni(ConfigrationsFile);
            // The order matters because LoadPaths fills iniInterface, which LoadInterface then
            // reads.
            LoadPaths();
            LoadConfigrations();
            LoadRegisteredServers();
            LoadInterface();
        }
    }

}
