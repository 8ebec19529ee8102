// Stand-in for the Windows service manager's ServiceController, since Mono's only throws on Linux: it
// starts, stops and reads a service as mono-service runs it. The appSettings of the program's config
// file name, for each service, its lock file ("NAME.LockFile") and its program ("NAME.Exe"); the
// service is Running while the process whose pid is in the lock file lives.
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		Running = 4
	}

	public class ServiceController
	{
		readonly string lockFile;
		readonly string exe;

		public ServiceController(string name)
		{
			lockFile = Setting(name + ".LockFile");
			exe = Setting(name + ".Exe");
		}

		/// <summary>
		/// Read from the file itself: Mono's ConfigurationManager can miss appSettings while other
		/// threads read their own sections.
		/// </summary>
		static string Setting(string key)
		{
			XmlDocument config = new XmlDocument();
			config.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
			foreach (XmlElement setting in config.SelectNodes("/configuration/appSettings/add"))
				if (setting.GetAttribute("key") == key)
					return setting.GetAttribute("value");
			return null;
		}

		public ServiceControllerStatus Status
		{
			get
			{
				try
				{
					Process.GetProcessById(int.Parse(File.ReadAllText(lockFile).Trim()));
					return ServiceControllerStatus.Running;
				}
				catch (Exception)
				{
					return ServiceControllerStatus.Stopped;
				}
			}
		}

		/// <summary>
		/// Status is read anew each time.
		/// </summary>
		public void Refresh()
		{
		}

		public void Start()
		{
			// mono-service does not start while a lock file is left from a process that is gone
			File.Delete(lockFile);
			Process.Start(new ProcessStartInfo("mono-service", "-l:" + lockFile + " -d:" + Environment.CurrentDirectory + " " + exe) { UseShellExecute = false });
		}

		public void Stop()
		{
			Process.Start(new ProcessStartInfo("kill", "-TERM " + File.ReadAllText(lockFile).Trim()) { UseShellExecute = false }).WaitForExit();
		}
	}
}
