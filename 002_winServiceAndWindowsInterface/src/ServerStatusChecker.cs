/*
 * Keeps the monitored servers in a static ArrayList of StructServer entries, filled at class load
 * from the matching IP and name lists in structConfig. The plain Add and Remove methods change
 * only that list. The Ini variants also update the config file and the structConfig lists, and
 * they depend on the same order across all three. A server counts as reachable only when its web
 * service IsConnected call returns true; any exception counts as disconnected. GetServersStatus
 * checks every server in turn and reports changes against LastStatus, then starts one thread per
 * server to check them again.
 */
using System;
using System.Threading;
using System.Collections;
using System.Web.Services;
using System.Net.Sockets;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Security.Principal;

namespace winServiceAndWindowsInterface
{
	/// <summary>
	/// Summary description for ServerStatusChecker.
	/// </summary>
	public class ServerStatusChecker
	{
		/// <summary>
		/// An entry is read by casting it and is changed by writing the whole entry back at its
		/// index.
		/// </summary>
		public static ArrayList serversList=new ArrayList();
		private static Thread[] thrdServerChecker;
		/// <summary>
		/// Counts the threads that threadedStatuschecker starts, so once it finishes this equals
		/// the list size.
		/// </summary>
		public static int currentCheckServerIndex=0;
		//-2:notset		0:Disconnect	1:connect

		static ServerStatusChecker()
		{
			// IPs and names are paired by index, so registeredServersNames needs at least as many
			// entries. Every server starts at -2 for both fields, so the first GetServersStatus
			// pass sends no notification.
			for(int i=0;i<structConfig.registeredServersIPs.Count;i++)
			{
				string ip=(string)structConfig.registeredServersIPs[i];
				string name=(string)structConfig.registeredServersNames[i];
				StructServer Server=new StructServer();
				Server.serverIP=ip;
				Server.name=name;
				Server.status=-2;
				Server.LastStatus=-2;
				serversList.Add(Server);
			}
		}

		/// <summary>
		/// Returns false when the IP is already registered and only updates that entry's status.
		/// Otherwise it adds the server to memory, the ini file and the structConfig lists, and
		/// returns true.
		/// </summary>
		public static bool AddServerToIni(string inIP,string inName,int inStatus)
		{
			StructServer Server=new StructServer();
			// A match at index i is read from serversList[i], which only works while that list and
			// registeredServersIPs keep the same order.
			for(int i=0;i<structConfig.registeredServersIPs.Count;i++)
			{
				Server.serverIP=(string)structConfig.registeredServersIPs[i];
				if(Server.serverIP==inIP)
				{
					Server=(StructServer)serversList[i];
					Server.status=inStatus;
					serversList[i]=Server;
					return false;
				}
			}
			Server.serverIP=inIP;
			Server.name=inName;
			Server.status=inStatus;
			AddServer(inIP,inName,inStatus);
			IniStructure ini=IniStructure.ReadIni(structConfig.ConfigrationsFile);
			// Keys are numbered from the count after adding, e.g. with 3 servers already listed
			// the new keys are IP4 and Server4; after a removal that number may be taken, and the
			// next free one is used.
			int keyNumber=serversList.Count;
			while(ini.GetValue("RegisteredServers","IP"+keyNumber)!=null || ini.GetValue("RegisteredServersNames","Server"+keyNumber)!=null)
				keyNumber++;
			ini.AddValue("RegisteredServers","IP"+keyNumber,inIP);
			ini.AddValue("RegisteredServersNames","Server"+keyNumber,inName);
			// Appending to both lists here keeps them aligned with serversList for the index-based
			// lookups elsewhere.
			structConfig.registeredServersNames.Add(Server.name);
			structConfig.registeredServersIPs.Add(Server.serverIP);
			
			IniStructure.WriteIni(ini,structConfig.ConfigrationsFile);
			return true;
		}

		/// <summary>
		/// Matches by IP only. A duplicate changes just its status, keeps its name and returns
		/// false; otherwise the server is appended.
		/// </summary>
		public static bool AddServer(string inIP,string inName,int inStatus)
		{
			StructServer Server=new StructServer();
			for(int i=0;i<serversList.Count;i++)
			{
				Server=(StructServer)serversList[i];
				if(Server.serverIP==inIP)
				{
					Server.status=inStatus;
					serversList[i]=Server;
					return false;
				}
			}
			Server=new StructServer();
			Server.serverIP=inIP;
			Server.name=inName;
			Server.status=inStatus;
			serversList.Add(Server);
			return true;
		}

		public static void RemoveServerFromIni(string inIP)
		{
			StructServer Server=new StructServer();
			// The loop runs to the structConfig count but indexes serversList, so both must have
			// the same length.
			for(int i=0;i<structConfig.registeredServersIPs.Count;i++)
			{
				Server=(StructServer)serversList[i];
				if(Server.serverIP==inIP)
				{
					IniStructure ini=IniStructure.ReadIni(structConfig.ConfigrationsFile);
					// The keys are found by position, as structConfig reads them.
					ini.DeleteValue("RegisteredServers",ini.GetKeyName(3,i));
					ini.DeleteValue("RegisteredServersNames",ini.GetKeyName(4,i));
					IniStructure.WriteIni(ini,structConfig.ConfigrationsFile);
					serversList.RemoveAt(i);
					serversList.TrimToSize();
					// Removes the IP from both structConfig lists at the same index, so names stay
					// paired with their IPs.
					for(int j=0;j<structConfig.registeredServersIPs.Count;j++)
						if(Server.serverIP==structConfig.registeredServersIPs[j].ToString())
						{
							structConfig.registeredServersIPs.RemoveAt(j);
							structConfig.registeredServersNames.RemoveAt(j);
							structConfig.registeredServersIPs.TrimToSize();
							structConfig.registeredServersNames.TrimToSize();
						}
				}
			}

		}
		/// <summary>
		/// Changes only the list in memory; the ini file and structConfig still hold the server.
		/// </summary>
		public static void RemoveServer(string inIP)
		{
			StructServer Server=new StructServer();
			for(int i=0;i<serversList.Count;i++)
			{
				Server=(StructServer)serversList[i];
				if(Server.serverIP==inIP)
				{
					serversList.RemoveAt(i);
					serversList.TrimToSize();
				}
			}
		}

		/// <summary>
		/// Starts one thread per server, each given the index of the server it checks.
		/// </summary>
		public static void threadedStatuschecker()
		{
			currentCheckServerIndex=0;
			// Replaces the previous array; threads started by an earlier call are not waited for.
			thrdServerChecker=new Thread[serversList.Count];
			for(int i=0;i<serversList.Count;i++)
			{
				thrdServerChecker[i]=new Thread(new ParameterizedThreadStart(threadServerChecker));
				thrdServerChecker[i].Name="thrdServerCheckerStatusOf["+i.ToString()+"]";
				thrdServerChecker[i].Start(i);
				currentCheckServerIndex++;
			}
		}

		private static void threadServerChecker(object serverIndex)
		{
			utilities.addtoLog("(threadServerChecker)"+DateTime.Now.ToString());
			int serverIndexToCheck=(int)serverIndex;
			// Checked again because the list may shrink between the thread's start and this line.
			if(serverIndexToCheck<serversList.Count)
			{
				StructServer CurrentServer=(StructServer)serversList[serverIndexToCheck];
				if(IsConnected(CurrentServer.serverIP))
					CurrentServer.status=1;
				else
					CurrentServer.status=0;
				// a server removed during the check leaves its place to another
				if(serverIndexToCheck<serversList.Count && ((StructServer)serversList[serverIndexToCheck]).serverIP==CurrentServer.serverIP)
					serversList[serverIndexToCheck]=CurrentServer;
				Thread.CurrentThread.Abort();
			}
		}

		public static void GetServersStatus(bool Notify)
		{
			StructServer CurrentServer=new StructServer();
			for(int i=0;i<serversList.Count;i++)
			{
				CurrentServer=(StructServer)serversList[i];
				if(IsConnected(CurrentServer.serverIP))
				{
					// A notification is raised only on a real change from a known state. For
					// example, LastStatus 1 followed by a failed probe gives "Disconnected", while
					// LastStatus -2 stays silent.
					if(CurrentServer.LastStatus==-2 || CurrentServer.LastStatus==1)
					{
					}
					else
					{
						if(Notify)
							utilities.Notify("Connected","Server Just Connected");
						utilities.addtoLog("(CheckServersStatus) Server Connected"+CurrentServer.serverIP+DateTime.Now.ToString());
					}
					CurrentServer.status=1;
				}
				else
				{
					if(CurrentServer.LastStatus==-2 || CurrentServer.LastStatus==0)
					{
					}
					else
					{
						if(Notify)
							utilities.Notify("Disconnected","Server Just Disconnected");
						utilities.addtoLog("(CheckServersStatus) Server Disconnected"+CurrentServer.serverIP+DateTime.Now.ToString());
					}
					CurrentServer.status=0;
				}
				CurrentServer.LastStatus=CurrentServer.status;
				serversList[i]=CurrentServer;
			}	
			// The threaded pass updates status again but leaves LastStatus as this pass set it.
			threadedStatuschecker();
		}

		/// <summary>
		/// Returns -2 when the IP is not in serversList. Otherwise it probes and returns 1 or 0,
		/// and the list entry is not updated.
		/// </summary>
		public static int GetServerStatus(StructServer inServer)
		{
			StructServer CurrentServer=new StructServer();
			for(int i=0;i<serversList.Count;i++)
			{
				CurrentServer=(StructServer)serversList[i];
				if(CurrentServer.serverIP==inServer.serverIP)
				{
					if(IsConnected(inServer.serverIP))
					{
						inServer.status=1;
						return 1;
					}
					else
					{
						inServer.status=0;
						return 0;
					}
				}
			}			
			inServer.status=-2;
			return -2;
		}

		public static bool IsConnected(string sIP)
		{
			winServiceAndWindowsInterface.localhost.Service1 webService=new winServiceAndWindowsInterface.localhost.Service1();
			// The IP string becomes the proxy's Url, so each entry must be a full service address.
			// A new proxy is created for every check.
			webService.Url=sIP;
			try
			{
				if(webService.IsConnected())
				{
					utilities.addtoLog("(IsConnected) Server Connected"+sIP+DateTime.Now.ToString());
					return true;
				}
				else
				{
					utilities.addtoLog("(IsConnected) Server DisConnected"+sIP+DateTime.Now.ToString());
					return false;
				}
			}
			catch(Exception ex)
			{
				utilities.addtoLog("(IsConnected) Error:"+DateTime.Now.ToString()+ex.Message);
				return false;
			}
		}
		
	}
}
