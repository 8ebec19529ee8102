extern alias service;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using service::Server1WindowsSevice;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The settings and folders of one run, since both programs keep their settings in statics: the
/// service in this process, the service that the tray program starts under mono-service (App.config
/// names it) and the tray program each get their own inf.ini. Timings are kept
/// short. xunit's console runner starts in the test assembly's folder.
/// </summary>
static class TestEnvironment
{
	public const string Root = "/tmp/server1-tests";
	public const int BranchPort = 18081;
	public static readonly string BranchUrl = "http://127.0.0.1:" + BranchPort + "/WebService1/Service1.asmx";
	public const string DownUrl = "http://127.0.0.1:18082/WebService1/Service1.asmx";
	public const string CallCenter = "workstation id=WORKSTATION1;packet size=4096;user id=sa;data source=dbserver.example;persist security info=False;initial catalog=renbetecCallCenter";
	public const string Notifications = "data source=127.0.0.1;initial catalog=Server1Notifications;user id=sa";
	public static readonly Type Tray = typeof(winServiceAndWindowsInterface.utilities).Assembly.GetType("winServiceAndWindowsInterface.serviceInterface");
	static Server1WindowsService service;
	static Stubs.SqlServer sqlServer;
	static Thread trayThread;

	static TestEnvironment()
	{
		// The service, the tray program and the stand-ins share this process's pool: their waits
		// on the network would starve it for seconds.
		ThreadPool.SetMinThreads(32, 32);
		if (Directory.Exists(Root))
			Directory.Delete(Root, true);
		WriteInf(Root, BranchUrl);
		WriteInf(Root + "/service", BranchUrl);
		WriteInf(Root + "/tray", BranchUrl, DownUrl);
		File.Copy("Server1WindowsSevice.exe", Root + "/service/Server1WindowsSevice.exe");
		File.WriteAllText(Root + "/service/Server1WindowsSevice.exe.config", "<configuration><appSettings><add key=\"Server1WindowsSevice.structConfig.ConfigrationnsFile\" value=\"" +
			Root + "/service/inf.ini\" /></appSettings></configuration>");
		File.WriteAllText(Root + "/tray/MonitorConfigrations.ini", "[Paths]\nDetailsPath=" + Folder("tray/Details") + "\nprifePath=" + Folder("tray/Prife") +
			"\nskinPath=" + Path.GetFullPath("../../../../002_winServiceAndWindowsInterface/Settings/Skin") +
			"\n[Interface]\nCloseClickable=True\nTitleClickable=True\nContentClickable=True\nEnableSelectionRectangle=True\nKeepVisibleOnMousOver=True" +
			"\nReShowOnMouseOver=False\nTimeToShow=100\nTimeToStay=400\nTimeToHide=100\nLastID=1\n[Configrations]\ninterfacedbConnectionString=" + Notifications + "\n");
	}

	/// <summary>
	/// An inf.ini in the folder, with its working folders and empty log files, as the start makes them.
	/// </summary>
	static void WriteInf(string folder, params string[] servers)
	{
		string logs = Folder(folder + "/Logs");
		foreach (string log in new[] { "Fax", "Sent", "Debug" })
			File.WriteAllText(logs + "/" + log + ".log", "");
		string ini = "[Paths]\nXmlSendFolder=" + Folder(folder + "/XmlSend") + "\nXmlReciveFolder=" + Folder(folder + "/XmlRecive") + "\nSendFaxFolder=" + Folder(folder + "/SendFax") +
			"\nLogFilesFolder=" + logs + "\nFaxLogFile=" + logs + "/Fax.log\nSentFilesLogFile=" + logs + "/Sent.log\nDebugFile=" + logs + "/Debug.log\nDetailedLogFile=" + logs + "/Detailed.log" +
			"\n[Configrations]\nDueTime=300\nInterval=1000\nRetryTimes=3\nRegisteredDueTime=300\nRegisteredInterval=2000\n[Fax]\nFaxRetryTimes=1\nFaxDue=100\nFaxInterval=100\n[RegisteredServers]";
		for (int i = 0; i < servers.Length; i++)
			ini += "\nIP" + (i + 1) + "=" + servers[i];
		ini += "\n[RegisteredServersNames]";
		for (int i = 0; i < servers.Length; i++)
			ini += "\nServer" + (i + 1) + "=Branch " + (i + 1);
		File.WriteAllText(folder + "/inf.ini", ini + "\n");
	}

	public static string Folder(string name)
	{
		return Directory.CreateDirectory(name.StartsWith("/") ? name : Path.Combine(Root, name)).FullName;
	}

	/// <summary>
	/// The service as its host builds it, on the test inf.ini.
	/// </summary>
	public static Server1WindowsService Service
	{
		get
		{
			if (service == null)
			{
				structConfig.ConfigrationnsFile = Root + "/inf.ini";
				service = new Server1WindowsService();
			}
			return service;
		}
	}

	/// <summary>
	/// Runs an action on the tray program's UI thread; the program is started first as its Main
	/// starts it, with the SQL stand-in running.
	/// </summary>
	public static void OnTray(Action action)
	{
		if (trayThread == null)
		{
			Sql(Notifications, "select 1");
			winServiceAndWindowsInterface.structConfig.ConfigrationsFile = Root + "/tray/inf.ini";
			winServiceAndWindowsInterface.structConfig.MonitorConfigrationsFile = Root + "/tray/MonitorConfigrations.ini";
			// The program's statics make its first form, which ties WinForms to that thread: they
			// are made on the UI thread, before this thread reads them.
			ManualResetEvent made = new ManualResetEvent(false);
			trayThread = new Thread(() =>
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(Tray.TypeHandle);
				made.Set();
				Tray.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			}) { IsBackground = true };
			trayThread.SetApartmentState(ApartmentState.STA);
			trayThread.Start();
			made.WaitOne();
			WaitFor(() => TrayForm.IsHandleCreated);
		}
		TrayForm.Invoke(action);
	}

	public static Form TrayForm
	{
		get { return (Form)Tray.GetField("frm").GetValue(null); }
	}

	public static bool TrayRunning
	{
		get { return trayThread.IsAlive; }
	}

	/// <summary>
	/// A private field of an object, or a static one of a type.
	/// </summary>
	public static T Private<T>(object owner, string name)
	{
		Type type = owner as Type ?? owner.GetType();
		return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance).GetValue(owner is Type ? null : owner);
	}

	public static string Log(string name)
	{
		return Read(Path.Combine(Folder("Logs"), name));
	}

	/// <summary>
	/// Reads a file that the programs may be writing: a reader that does not share writing would
	/// make their next write fail, and so does, under Mono, one open while this process's service
	/// opens its log again: the service's log lock is held.
	/// </summary>
	public static string Read(string file)
	{
		if (!File.Exists(file))
			return "";
		lock (Private<object>(typeof(utilitiesFunctions), "logLock"))
			using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
				return reader.ReadToEnd();
	}

	/// <summary>
	/// Runs one statement through the SQL stand-in, started on first use; gives the first value of
	/// a query.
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
