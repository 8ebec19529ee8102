/*
 * Reads the service's settings from an ini file into static fields and registers the listed
 * servers with Servers. LoadiniVaues is the entry point: it loads the file, then LoadPaths reads
 * the folder and file paths and LoadConfigrations parses the timer and retry numbers. Last,
 * loadRegisteredServers fills the server lists. Every field stays null or zero until this has run.
 */
using System;
using System.Collections;
namespace Server1WindowsSevice
{
	/// <summary>
	/// Summary description for structConfig.
	/// </summary>
	public struct structConfig
	{
		// The config key first, the built-in path otherwise.
		public static string ConfigrationnsFile = System.Configuration.ConfigurationSettings.AppSettings["Server1WindowsSevice.structConfig.ConfigrationnsFile"] ?? @"C:\Server1\Settings\inf.ini";

		static IniStructure ini = new IniStructure();

		public static string XmlSendFolder;
		public static string XmlReciveFolder;
		public static string SendFaxFolder;
		public static string LogFilesFolder;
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
		public static ArrayList registeredServersIPs = new ArrayList();
		public static ArrayList registeredServersNames = new ArrayList();

		#region Private Methods
		private static void LoadPaths()
		{
			// Reads the file again and replaces ini, so the two methods that run after this one
			// read from this copy.
			ini = IniStructure.ReadIni(ConfigrationnsFile);
			XmlSendFolder = ini.GetValue("Paths", "XmlSendFolder");
			XmlReciveFolder = ini.GetValue("Paths", "XmlReciveFolder");
			SendFaxFolder = ini.GetValue("Paths", "SendFaxFolder");
			LogFilesFolder = ini.GetValue("Paths", "LogFilesFolder");
			FaxLogFile = ini.GetValue("Paths", "FaxLogFile");
			SentFilesLogFile = ini.GetValue("Paths", "SentFilesLogFile");
			DebugFile = ini.GetValue("Paths", "DebugFile");
			DetailedLogFile = ini.GetValue("Paths", "DetailedLogFile");
		}

		private static void LoadConfigrations()
		{
			// Int32.Parse throws on a value that is not a whole number, so one bad entry stops the
			// load and leaves the values after it unset.
			DueTime = Int32.Parse(ini.GetValue("Configrations", "DueTime"));
			Interval = Int32.Parse(ini.GetValue("Configrations", "Interval"));
			RetryTimes = Int32.Parse(ini.GetValue("Configrations", "RetryTimes"));
			RegisteredDueTime = Int32.Parse(ini.GetValue("Configrations", "RegisteredDueTime"));
			RegisteredInterval = Int32.Parse(ini.GetValue("Configrations", "RegisteredInterval"));
			FaxRetryTimes = Int32.Parse(ini.GetValue("Fax", "FaxRetryTimes"));
			FaxDue = Int32.Parse(ini.GetValue("Fax", "FaxDue"));
			FaxInterval = Int32.Parse(ini.GetValue("Fax", "FaxInterval"));
		}

		private static void loadRegisteredServers()
		{
		
			// The two lists are appended in step, so position i of the names list belongs to IP i.
			// A second load appends the servers to both lists again, while Servers.addServer skips
			// an IP it already holds.
			for (int counter = 0; counter < ini.GetKeys("RegisteredServers").Length;counter++)
			{
				registeredServersIPs.Add(ini.GetValue(3, counter));
				registeredServersNames.Add(ini.GetValue(4, counter));
				Servers.addServer(ini.GetValue(3, counter));
			}
		}


		#endregion Private Methods

		#region Public Methods
		public static void LoadiniVaues()
		{
			ini = IniStructure.ReadIni(ConfigrationnsFile);
			LoadPaths();
			LoadConfigrations();
			loadRegisteredServers();

		}
		#endregion
	}
}
