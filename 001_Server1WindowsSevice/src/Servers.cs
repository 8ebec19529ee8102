/*
 * Keeps per-server retry entries in one static list and queues failed sends on them. AddToRetry
 * takes a failed file and finds the entry whose serverIP equals the file's server string, or
 * appends a new entry. StartRetry then starts the timer of each entry not yet started. The other
 * methods look up, add, change or drop entries by that same string, and an entry read from the
 * list is changed and then stored back at its index.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace Server1WindowsSevice
{
	/// <summary>
	/// Carries one file through sending and retry. The send path fills server, Data and fileName,
	/// and Data holds "true", "false" or null as the send result.
	/// </summary>
	public struct XMLData
	{
		public string Faxnumber;
		public int FaxStatus;
		public int FaxRetryCounter;
		public string server;
		public string serverName;
		public string Data;
		public int dataID;
		public int retryCounter;
		public string fileName;
		/// <summary>
		/// Static, so one value is shared by every XMLData rather than held per instance.
		/// </summary>
		public static int ID = 0;
	}

	/// <summary>
	/// Process-wide list of RetryForServer entries, one per server. It is reached from watcher,
	/// timer and startup threads, so the methods that go through it hold the class's lock.
	/// </summary>
	public class Servers
	{
		public static ArrayList failedServers;
		public Servers()
		{
		}

		static Servers()
		{
			failedServers = new ArrayList();
		}

		/// <summary>
		/// Synchronized on a static method locks on the Servers type, so the methods marked this
		/// way do not run at the same time as each other.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void SetServerStatus(string inserverIP, int inServerStatus)
		{
			for (int i = 0; i < failedServers.Count; i++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[i];
				if (tmpRetry.MyServer.serverIP == inserverIP)
				{
					tmpRetry.MyServer.status = inServerStatus;
					// Stores the entry back at its index; if RetryForServer is a value type, the
					// change above was made on a copy and would be lost without this.
					failedServers[i] = tmpRetry;
					break;
				}
			}
		}

		public static int GetServerStatus(string inServerIP)
		{
			for (int i = 0; i < failedServers.Count; i++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[i];
				if (tmpRetry.MyServer.serverIP == inServerIP)
					return tmpRetry.MyServer.status;
			}

			// -2 means no entry has this IP.
			return -2;
		}




		/// <summary>
		/// Is added to list if not already added
		/// </summary>
		/// <param name="inServer">New server</param>
		public static void addServer(StructServer inServer)
		{
			for (int i = 0; i < failedServers.Count; i++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[i];
				if (tmpRetry.MyServer.serverIP == inServer.serverIP)
					return;
			}

			// Unlike the string overload, this does not set the new entry's status.
			failedServers.Add(new RetryForServer(inServer.serverIP));
		}

		public static void addServer(string inServerIP)
		{
			for (int i = 0; i < failedServers.Count; i++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[i];
				if (tmpRetry.MyServer.serverIP == inServerIP)
					return;
			}
			RetryForServer aRetry = new RetryForServer(inServerIP);
			aRetry.MyServer.status = 0;
			failedServers.Add(aRetry);
		}


		/// <summary>
		/// Removes the specified server from active servers list
		/// </summary>
		/// <param name="inServerIP">Servers ip</param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void RemoveServer(string inServerIP)
		{

			for (int i = 0; i < failedServers.Count; i++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[i];
				if (tmpRetry.MyServer.serverIP == inServerIP)
				{
					failedServers.RemoveAt(i);
					failedServers.TrimToSize();
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static int AddToRetry(XMLData inXMLData)
		{
			for (int counter = 0; counter < failedServers.Count; counter++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[counter];

				if (inXMLData.server == tmpRetry.MyServer.serverIP)
				{
					utilitiesFunctions.addtoLog("(Servers.AddToRetry) server found" + tmpRetry.MyServer.serverIP);
					utilitiesFunctions.addtoLog("(Servers.AddToRetry) XML added" + inXMLData.fileName);

					tmpRetry.AddXMLData(inXMLData);
					failedServers[counter] = tmpRetry;
					// Returns the index of the entry that took the file, for example 1 when the
					// second entry matches, and -1 below when a new entry was appended.
					return (counter);
				}
			}
			utilitiesFunctions.addtoLog("(Servers.AddToRetry) server added" + inXMLData.server);
			RetryForServer aRetry = new RetryForServer(inXMLData.server);
			utilitiesFunctions.addtoLog("(Servers.AddToRetry) Xml added" + inXMLData.fileName);
			aRetry.AddXMLData(inXMLData);

			failedServers.Add(aRetry);
			return (-1);
		}


		static private void StartRetry(string inServerIP, int due, int interval)
		{
			for (int counter = 0; counter < failedServers.Count; counter++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[counter];
				if (tmpRetry.MyServer.serverIP == inServerIP)
				{
					if (!tmpRetry.IsStarted)
					{
						tmpRetry.StartTimer(due, interval);
						failedServers[counter] = tmpRetry;
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void StartRetry(int due, int interval)
		{
			for (int counter = 0; counter < failedServers.Count; counter++)
			{
				RetryForServer tmpRetry = (RetryForServer)failedServers[counter];

				// Only entries whose IsStarted is false get StartTimer, with the due time and
				// interval from the caller, which passes structConfig.DueTime and Interval.
				if (!tmpRetry.IsStarted)
				{
					tmpRetry.StartTimer(due, interval);
					failedServers[counter] = tmpRetry;
				}
			}
		}
	}
}
