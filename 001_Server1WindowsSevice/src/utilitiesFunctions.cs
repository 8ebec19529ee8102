using System;
using System.Data.SqlClient;
using System.IO;

namespace Server1WindowsSevice
{
	public class utilitiesFunctions
	{
		public utilitiesFunctions()
		{
		}
		// Watcher and timer threads log at once, and a second open of a log file fails while the
		// first is open, so one line is written at a time.
		static object logLock = new object();
		public static void addtoLog(string text)
		{
			// Opens and closes the file for every line so it never stays locked between writes. If
			// DetailedLogFile is not loaded yet, this throws.
			lock (logLock)
			{
				StreamWriter logFile = new StreamWriter(structConfig.DetailedLogFile, true);
				try
				{
					logFile.WriteLine(text);
				}
				finally
				{
					logFile.Close();
				}
			}
		}
		public static void addtoLog(string inFileName,string inText)
		{
			lock (logLock)
			{
				StreamWriter logFile = new StreamWriter(inFileName, true);
				try
				{
					logFile.WriteLine(inText);
				}
				finally
				{
					logFile.Close();
				}
			}
		}
		/// <summary>
		/// Timer callback signature; state must be a TimerState. A tick that comes after the timer
		/// was killed finds it gone, and nothing is disposed twice.
		/// </summary>
		public static void KillTimer(Object state)
		{
			addtoLog("Timer Disposed");
			TimerState tstate = (TimerState)state;
			System.Threading.Timer tmr = System.Threading.Interlocked.Exchange(ref tstate.tmr, null);
			if (tmr != null)
				tmr.Dispose();
		}
	}

	public struct StructServer
	{
		public string serverIP;
		public int status;
		public string name;

	}
}
