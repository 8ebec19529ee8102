using System;
using System.Configuration.Install;
using System.Data.SqlClient;
using Server1WindowsSevice.serviceTest;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Xml;


namespace Server1WindowsSevice
{
	/// <summary>
	/// Summary description for Server1WindowsSevice.
	/// </summary>
	public class Server1WindowsService : System.ServiceProcess.ServiceBase
	{
		private System.Threading.Thread m_thread; // holds our work thread
		private System.IO.FileSystemWatcher fileSystemWatcher1;
		private System.IO.FileSystemWatcher fileSystemWatcher2;
		// The files being sent or applied now: the watchers raise several events for one file, on
		// pool threads, and the start-up pass may reach the same file.
		static System.Collections.Hashtable filesInProcess = new System.Collections.Hashtable();

		/// <summary>
		/// Config must be loaded before the watcher paths are set, since both paths come from the
		/// ini file; loading also registers servers into the retry list.
		/// </summary>
		private void MyInit()
		{
			structConfig.LoadiniVaues();
			// loading the files pathes and watching them for changments
			fileSystemWatcher1.Path = structConfig.XmlSendFolder;
			fileSystemWatcher2.Path = structConfig.XmlReciveFolder; ;
		}


		private System.ComponentModel.Container components;
		public Server1WindowsService()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs in the constructor, so a missing or malformed ini file makes the service fail
			// to construct before OnStart is ever called.
			MyInit();
		}

		// The main entry point for the process

		static void Main()
		{
			System.ServiceProcess.ServiceBase[] Server1;
			Server1 = new System.ServiceProcess.ServiceBase[] { new Server1WindowsService() };

			System.ServiceProcess.ServiceBase.Run(Server1);
		}

		/// <summary>
		/// Startup pass on the worker thread: first moves files from the fax folder into the send
		/// folder, then resends everything in the send folder, then processes every reply already
		/// waiting in the receive folder.
		/// </summary>
		protected void ServiceMain()
		{

			// copy all files  exitent in fax folder del them from the folder so the watcher keep on watching
			try
			{
				// Moving fax files into the send folder changes its contents, which can make the
				// send watcher fire for them in addition to the resend loop below.
				string[] filesInStartUp = Directory.GetFiles(structConfig.SendFaxFolder);
				for (int k = 0; k < filesInStartUp.Length; k++)
				{
					utilitiesFunctions.addtoLog("(Sending Fax StartUp:) Moving File:" + filesInStartUp[k]);
					// Rechecked because a watcher handler may already have moved or consumed the
					// file since the listing was taken.
					if (File.Exists(filesInStartUp[k]))
					{
						var faxNewLocation = structConfig.XmlSendFolder + "\\" + Path.GetFileName(filesInStartUp[k]);
						File.Move(filesInStartUp[k], faxNewLocation);
					}
				}
			}
			catch (Exception exExpected)
			{
				utilitiesFunctions.addtoLog("error sending start Up Folder File " + DateTime.Now + exExpected.Message);
			}
			// resnd XML that already inside the directory
			try
			{
				string[] directoryfiles = Directory.GetFiles(structConfig.XmlSendFolder);
				for (int k = 0; k < directoryfiles.Length; k++)
					if (File.Exists(directoryfiles[k]))
					{
						XMLData tmpXML = new XMLData();
						tmpXML.fileName = Path.GetFileName(directoryfiles[k]);
						utilitiesFunctions.addtoLog(" tmpXML.FileName = " + tmpXML.fileName);
						// A send that returns "false" is queued for retry under its server; a sent
						// file is gone from the folder.
						XMLData sent = sendXMLData(tmpXML.fileName);
						tmpXML.server = sent.server;
						if (sent.Data == "false")
							ToReTry(tmpXML);
					}
			}
			catch (Exception exExpected)
			{
				utilitiesFunctions.addtoLog("error sending start Up Folder File " + DateTime.Now + exExpected.Message);
			}
			// recive XML start up 

			try
			{
				string[] recivedFilesFromServers = Directory.GetFiles(structConfig.XmlReciveFolder);
				for (int k = 0; k < recivedFilesFromServers.Length; k++)
				{
					if (File.Exists(recivedFilesFromServers[k]))
						recivedXMLData(recivedFilesFromServers[k]);
				}

			}
			catch (NotSupportedException NSExp)
			{
				Console.WriteLine("Error1" + NSExp.Message);
				return;
			}


		}


		private void InitializeComponent()
		{
			this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
			this.fileSystemWatcher2 = new System.IO.FileSystemWatcher();
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher2)).BeginInit();
			// 
			// fileSystemWatcher1
			// 
			this.fileSystemWatcher1.EnableRaisingEvents = true;
			this.fileSystemWatcher1.Filter = "*.xml";
			this.fileSystemWatcher1.NotifyFilter = System.IO.NotifyFilters.Size;
			this.fileSystemWatcher1.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher1_Changed);
			// 
			// fileSystemWatcher2
			// 
			this.fileSystemWatcher2.EnableRaisingEvents = true;
			this.fileSystemWatcher2.Filter = "*.xml";
			this.fileSystemWatcher2.NotifyFilter = System.IO.NotifyFilters.LastWrite;
			this.fileSystemWatcher2.Changed += new System.IO.FileSystemEventHandler(this.fileSystemWatcher2_Changed);
			// 
			// Server1WindowsService
			// 
			this.CanHandlePowerEvent = true;
			this.CanPauseAndContinue = true;
			this.CanShutdown = true;
			this.ServiceName = "Server1WindowsService";
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher2)).EndInit();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		protected override void OnStart(string[] args)
		{
			// Start a child thread
			ThreadStart tStart = new ThreadStart(ServiceMain);
			// Startup work runs on its own thread so OnStart returns promptly to the service
			// control manager.
			m_thread = new Thread(tStart);
			m_thread.Start();
		}

		protected override void OnStop()
		{
			try
			{
				// Abort only stops the startup thread; the watchers and retry timers are not
				// touched here.
				if (m_thread.IsAlive)
					m_thread.Abort();
			}
			catch (Exception excep)
			{
				StreamWriter excepWriter = new StreamWriter(@"c:\Server1err\OnStop.txt");
				excepWriter.WriteLine(excep.Message);
				excepWriter.Close();
			}

		}


		/// <summary>
		/// Fires on size changes in the send folder, so one file written in several chunks can
		/// raise this more than once; sendXMLData sends it once.
		/// </summary>
		private void fileSystemWatcher1_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			utilitiesFunctions.addtoLog("new file received line 111 : received file " + e.FullPath);
			XMLData tmpXML = new XMLData();
			tmpXML.fileName = e.Name;
			XMLData sent = sendXMLData(e.Name);
			tmpXML.Data = sent.Data;
			tmpXML.server = sent.server;
			if (tmpXML.Data == "false")
				ToReTry(tmpXML);
		}


		/// <summary>
		/// Reads an order file from the send folder and posts it to the branch web service named by
		/// its branchIp element, and removes it once sent. Returns Data "true" on a successful call
		/// and "false" on any exception during the call; Data stays null when the file is gone or
		/// another call is sending it.
		/// </summary>
		public static XMLData sendXMLData(string xmlFileName)
		{
			utilitiesFunctions.addtoLog("sendXML File Name =" + xmlFileName + DateTime.Now.ToString());
			string path = structConfig.XmlSendFolder + "\\" + xmlFileName;
			XmlDocument orderDoc = new XmlDocument();
			FileInfo fi = new FileInfo(path);
			string customerType = "";
			string orderType = "";
			string incomingDate = "";
			string incomingTime = "";
			string orderInfo = "";
			string custInfo = "";
			int orderID = 0;
			int billNo = 0;
			string BranchIp = "";
			XMLData myInfo = new XMLData();
			lock (filesInProcess)
			{
				if (filesInProcess.Contains(xmlFileName) || !fi.Exists)
					return myInfo;
				filesInProcess.Add(xmlFileName, null);
			}
			if (fi.Exists)
			{
				bool readDone = false;
				// Retries a while for a file still being written; a file that is missing an
				// element or has a non-numeric id is given up, and the call below fails.
				int readTries = 0;
				while (!readDone && readTries++ < 10)
				{
					try
					{
						utilitiesFunctions.addtoLog("read xml on " + DateTime.Now.ToString());
						orderDoc.Load(path);
						// only for testing 
						orderDoc.Load(path);
						XmlNode node = orderDoc.SelectSingleNode("//receivedOrder/customerInfo");
						custInfo = node.InnerText;
						node = orderDoc.SelectSingleNode("//receivedOrder/customerType");
						customerType = node.InnerText;
						node = orderDoc.SelectSingleNode("//receivedOrder/orderType");
						orderType = node.InnerText;
						node = orderDoc.SelectSingleNode("//receivedOrder/incomingDate");
						incomingDate = node.InnerText;
						node = orderDoc.SelectSingleNode("//receivedOrder/incomingTime");
						incomingTime = node.InnerText;
						node = orderDoc.SelectSingleNode("//receivedOrder/orderInfo");
						orderInfo = node.InnerText;
						node = orderDoc.SelectSingleNode("//receivedOrder/sqlOrderId");
						orderID = Int32.Parse(node.InnerText);
						node = orderDoc.SelectSingleNode("//receivedOrder/billNo");
						billNo = Int32.Parse(node.InnerText);
						node = orderDoc.SelectSingleNode("//receivedOrder/branchIp");
						BranchIp = node.InnerText;
						utilitiesFunctions.addtoLog("end xml read " + DateTime.Now);
						utilitiesFunctions.addtoLog("send XML to web service " + DateTime.Now + " sending to service");
						myInfo.server = "http://" + BranchIp + "/WebService1/Service1.asmx";
						utilitiesFunctions.addtoLog("send XML to web service " + myInfo.server);

						myInfo.Data = "";
						myInfo.Faxnumber = "123456";
						myInfo.fileName = xmlFileName;
						readDone = true;
						utilitiesFunctions.addtoLog("sendXML" + DateTime.Now + " finished reading");

					}
					catch (Exception e)
					{
						utilitiesFunctions.addtoLog("read file error line 195 " + DateTime.Now + e.Message);
						readDone = false;
						Thread.Sleep(100);
					}
				}
			}


			try
			{
				Server1WindowsSevice.serviceTest.HelloWebServiceinC HelloWebServiceServ = new Server1WindowsSevice.serviceTest.HelloWebServiceinC();
				HelloWebServiceServ.Url = myInfo.server;
				utilitiesFunctions.addtoLog("starting send " + DateTime.Now);

				// The service reply is written straight to the log. Success is decided only by the
				// call not throwing.
				utilitiesFunctions.addtoLog(HelloWebServiceServ.writeNewOrder(orderType, orderID, incomingDate, incomingTime, orderInfo, custInfo, customerType, billNo));
				File.Delete(path);


				utilitiesFunctions.addtoLog("sendXML" + DateTime.Now + " xml file sent");

				myInfo.Data = "true";

				return myInfo;
			}
			catch (Exception sendError)
			{
				utilitiesFunctions.addtoLog("send " + DateTime.Now + " error sending file " + sendError.Message);
				myInfo.Data = "false";
				return myInfo;
			}
			finally
			{
				lock (filesInProcess)
					filesInProcess.Remove(xmlFileName);
			}
		}

		/// <summary>
		/// Applies a branch reply to the database. functionId 1 stores the bill number on the
		/// order. functionId 2 marks it as done, then updates the customer's last order text and
		/// order count and adds an orderStatus row with status 4. An applied reply is removed;
		/// false, with the failure logged, leaves it for another try.
		/// </summary>
		bool recivedXMLData(string fileName)
		{
			int receivedOrderId = 0;
			int rmbillId = 0;
			int functionID = 0;
			utilitiesFunctions.addtoLog("(recivedXML)" + DateTime.Now + " starting to load " + fileName);
			XmlDocument doc = new XmlDocument();
			// applied already, or being applied by another call
			lock (filesInProcess)
			{
				if (filesInProcess.Contains(fileName) || !File.Exists(fileName))
					return true;
				filesInProcess.Add(fileName, null);
			}
			SqlConnection conn = null;
			try
			{
				doc.Load(fileName);
				// only fro testing in the release version it will be removed 
				doc.Load(fileName);
				utilitiesFunctions.addtoLog("(recivedXML)" + DateTime.Now + " starting parse ");
				XmlNode node = doc.SelectSingleNode("//receivedOrder/functionId");
				functionID = Int32.Parse(node.InnerText);
				utilitiesFunctions.addtoLog("(recivedXML)" + DateTime.Now + " starting parse ");
				node = doc.SelectSingleNode("//receivedOrder/receivedOrderId");
				receivedOrderId = Int32.Parse(node.InnerText);
				utilitiesFunctions.addtoLog("(recivedXML)" + DateTime.Now + " receivedOrderId " + receivedOrderId);
				node = doc.SelectSingleNode("//receivedOrder/receivedbillNo");
				rmbillId = Int32.Parse(node.InnerText);
				utilitiesFunctions.addtoLog("(recivedXML)" + DateTime.Now + " billNo " + rmbillId);

				utilitiesFunctions.addtoLog("(recivedXML)" + DateTime.Now + " read done ");
				utilitiesFunctions.addtoLog("(SQL)" + DateTime.Now + " openning connection ");
				conn = new SqlConnection(
					"workstation id=WORKSTATION1;packet size=4096;user id=sa;data source=dbserver.example;persist security info=False;initial catalog=renbetecCallCenter");
				string SQLQuery = "";
				// Any other functionId leaves the query empty, and executing it throws into the
				// catch, so nothing is written.
				if (functionID == 1) // here the update in the SQL is the RM bill number 
					SQLQuery = "update orders set\trmBillId =" + rmbillId + " where orderId=" + receivedOrderId;
				else if (functionID == 2)
				{
					// The bill number is part of the condition, so a status reply whose bill does
					// not match the stored one updates no row, and the steps below are skipped.
					SQLQuery = "update orders set\trmStatus = 1 where orderId=" + receivedOrderId + " and rmBillId = " + rmbillId;
				}
				SqlCommand cmd = new SqlCommand(SQLQuery, conn);
				conn.Open();
				int ordersUpdated = cmd.ExecuteNonQuery();
				conn.Close();
				// update the customer Last Order and order counter
				if (functionID == 2 && ordersUpdated > 0)
				{
					conn.Open();
					SQLQuery = "select orderText, callId from orders where orderId = " + receivedOrderId;
					cmd.CommandText = SQLQuery;
					SqlDataReader sqlData = cmd.ExecuteReader();
					sqlData.Read();
					String orderText = "";
					utilitiesFunctions.addtoLog("(SQL) lasttext " + sqlData.GetValue(0).ToString());
					// Text from the marker onward is cut off before it is saved as the last order.
					// With "> 0", a marker at position 0 keeps the whole text.
					if (sqlData.GetValue(0).ToString().IndexOf("bolo7onsh") > 0)
						orderText = sqlData.GetValue(0).ToString().Substring(0, sqlData.GetValue(0).ToString().IndexOf("bolo7onsh"));
					else
						orderText = sqlData.GetValue(0).ToString();
					int callId = sqlData.GetInt32(1);
					sqlData.Close();
					conn.Close();

					cmd.CommandText = "select customerId from calls where callId = " + callId;
					conn.Open();
					sqlData = cmd.ExecuteReader();
					sqlData.Read();
					int customerId = sqlData.GetInt32(0);
					sqlData.Close();
					conn.Close();

					cmd.CommandText = "select customerOrdersCount from customers where customerId = " + customerId;
					conn.Open();
					sqlData = cmd.ExecuteReader();
					sqlData.Read();
					// Read and increment happen in separate commands, so two replies for the same
					// customer at once can both write the same count.
					int count = sqlData.GetInt32(0) + 1;
					sqlData.Close();
					conn.Close();


					SQLQuery = "update customers set customerLastOrder = @orderText" +
							   " , customerOrdersCount = " + count + " where customerId = " + customerId;
					cmd.CommandText = SQLQuery;
					// The parameter collection is reused by the insert below, which adds its own
					// parameters alongside @orderText.
					cmd.Parameters.AddWithValue("@orderText", orderText);
					conn.Open();
					cmd.ExecuteNonQuery();
					sqlData.Close();
					conn.Close();

					SQLQuery = "insert into orderStatus (orderId, orderStatusStartDate, orderStatusStartTime, orderStatusEndDate, orderStatusEndTime, orderStatus, orderText) values(" + receivedOrderId + ", @startDate, @startTime, @endDate, @endTime, 4, @orderText)";
					cmd.Parameters.AddWithValue("@startDate", DateTime.Now.Date.ToString());
					cmd.Parameters.AddWithValue("@startTime", DateTime.Now.TimeOfDay.ToString());
					cmd.Parameters.AddWithValue("@endDate", DateTime.Now.Date.ToString());
					cmd.Parameters.AddWithValue("@endTime", DateTime.Now.TimeOfDay.ToString());
					utilitiesFunctions.addtoLog("(SQL) " + SQLQuery);
					cmd.CommandText = SQLQuery;
					conn.Open();
					cmd.ExecuteNonQuery();
					sqlData.Close();
					conn.Close();
				}

				utilitiesFunctions.addtoLog("(SQL)" + DateTime.Now + " database updated successfully ");
				File.Delete(fileName);
			}
			catch (Exception expected)
			{
				utilitiesFunctions.addtoLog("(recivedXML) read exception " + DateTime.Now + " error: " + expected.Message);
				return false;
			}
			finally
			{
				if (conn != null)
					conn.Close();
				lock (filesInProcess)
					filesInProcess.Remove(fileName);
			}
			return true;
		}



		static void ToReTry(XMLData inXml)
		{
			utilitiesFunctions.addtoLog("(ToRetry) Start retry " + DateTime.Now + "server name" + inXml.server);
			Servers.AddToRetry(inXml);
			Servers.StartRetry(structConfig.DueTime,
				structConfig.Interval);
		}

		/// <summary>
		/// A reply that fails, such as one still being written, is tried again a few times; one that
		/// still fails waits in the folder for the next start.
		/// </summary>
		private void fileSystemWatcher2_Changed(object sender, System.IO.FileSystemEventArgs e)
		{
			string path = e.FullPath;

			FileInfo fi = new FileInfo(path);
			if (fi.Exists)
			{
				bool readProcessDone = false;
				int readTries = 0;
				while (!readProcessDone && readTries++ < 10)
				{
					try
					{
						if (recivedXMLData(path))
							readProcessDone = true;
						else
							Thread.Sleep(100);
					}
					catch (Exception readexp)
					{
						readProcessDone = false;
					}
				}
			}
		}


	}
}
