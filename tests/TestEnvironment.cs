extern alias service;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Threading;
using service::Server1WindowsSevice;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One set of folders and one inf.ini for the whole run, since both programs keep their settings
/// in statics. Timings are kept short.
/// </summary>
static class TestEnvironment
{
	public static readonly string Root = Path.Combine(Path.GetTempPath(), "server1-tests-" + Process.GetCurrentProcess().Id);
	public const int BranchPort = 18081;
	public static readonly string BranchUrl = "http://127.0.0.1:" + BranchPort + "/WebService1/Service1.asmx";
	public const string CallCenter = "workstation id=WORKSTATION1;packet size=4096;user id=sa;data source=dbserver.example;persist security info=False;initial catalog=renbetecCallCenter";
	static Server1WindowsService service;
	static Stubs.SqlServer sqlServer;

	public static string Folder(string name)
	{
		return Directory.CreateDirectory(Path.Combine(Root, name)).FullName;
	}

	public static string IniFile
	{
		get
		{
			string file = Path.Combine(Root, "inf.ini");
			if (!File.Exists(file))
				File.WriteAllText(file, "[Paths]\nXmlSendFolder=" + Folder("XmlSend") + "\nXmlReciveFolder=" + Folder("XmlRecive") +
					"\nSendFaxFolder=" + Folder("SendFax") + "\nLogFilesFolder=" + Folder("Logs") + "\nFaxLogFile=" + Folder("Logs") + "/Fax.log" +
					"\nSentFilesLogFile=" + Folder("Logs") + "/Sent.log\nDebugFile=" + Folder("Logs") + "/Debug.log\nDetailedLogFile=" + Folder("Logs") + "/Detailed.log" +
					"\n[Configrations]\nDueTime=300\nInterval=1000\nRetryTimes=3\nRegisteredDueTime=300\nRegisteredInterval=1000" +
					"\n[Fax]\nFaxRetryTimes=1\nFaxDue=100\nFaxInterval=100" +
					"\n[RegisteredServers]\nIP1=" + BranchUrl + "\n[RegisteredServersNames]\nServer1=Branch 1\n");
			return file;
		}
	}

	/// <summary>
	/// The service as S1 builds it, on the test inf.ini.
	/// </summary>
	public static Server1WindowsService Service
	{
		get
		{
			if (service == null)
			{
				structConfig.ConfigrationnsFile = IniFile;
				service = new Server1WindowsService();
			}
			return service;
		}
	}

	public static string Log(string name)
	{
		return Read(Path.Combine(Folder("Logs"), name));
	}

	/// <summary>
	/// Reads a file that the programs may be writing: a reader that does not share writing would
	/// make their next write fail.
	/// </summary>
	public static string Read(string file)
	{
		if (!File.Exists(file))
			return "";
		using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			return reader.ReadToEnd();
	}

	/// <summary>
	/// Runs one statement through the SQL stand-in, started on first use (xunit's console runner
	/// starts in the test assembly's folder); gives the first value of a query.
	/// </summary>
	public static object Sql(string connectionString, string sql)
	{
		if (sqlServer == null)
		{
			sqlServer = new Stubs.SqlServer(Folder("Databases"), 1433, "../../../../001_Server1WindowsSevice/Database/renbetecCallCenter.sql",
				"../../../../002_winServiceAndWindowsInterface/Database/Server1Notifications.sql");
			sqlServer.Start();
		}
		using (SqlConnection connection = new SqlConnection(connectionString))
		{
			connection.Open();
			return new SqlCommand(sql, connection).ExecuteScalar();
		}
	}

	/// <summary>
	/// A branch stand-in at BranchUrl, recording into orders.log.
	/// </summary>
	public static Stubs.BranchServer StartBranch()
	{
		Stubs.BranchServer branch = new Stubs.BranchServer(BranchPort, Path.Combine(Root, "orders.log"));
		branch.Start();
		return branch;
	}

	public static bool WaitFor(Func<bool> condition, int seconds = 10)
	{
		for (DateTime end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(100))
			if (DateTime.Now > end)
				return false;
		return true;
	}
}
