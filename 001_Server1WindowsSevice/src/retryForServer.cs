/*
 * Queues files that could not be sent to one server, retries them on a timer, and diverts each
 * file that keeps failing to the fax folder. The constructor sets up the list, the state and the
 * callback; StartTimer must follow it to begin ticks, and AddXMLData appends files at any time. On
 * each tick CheckTimer resends every queued file through IsConnected. It raises the retry count of
 * those still failing and hands each that reaches 3 to SendFax, which moves the file and starts
 * RetryFaxing for it. Once the list is empty, the tick stops the timer and removes this server
 * from Servers.
 */
using System;
using System.Collections;
using System.Threading;
using System.IO;


namespace Server1WindowsSevice
{
    public class RetryForServer
    {
        public StructServer MyServer;
        public bool IsStarted;
        public ArrayList arrSendXML;
        /// <summary>
        /// Read once, when the class is first used, so later changes to structConfig.SendFaxFolder
        /// do not reach SendFax.
        /// </summary>
        public static string sendFaxFolderPath = structConfig.SendFaxFolder;
        public static string XMLfilesPathToSend = structConfig.XmlSendFolder;
        string logPath;
        public bool killTimer;
               
        Timer retryTimer;
        TimerCallback tCallback;
        TimerState tState;
        // 1 while a tick runs: a tick that comes meanwhile is skipped
        int ticking;
        

        public RetryForServer(string serverIP)
        {
            MyInit();
            MyServer.serverIP = serverIP;
            MyServer.status = 0;
            IsStarted = false;
            utilitiesFunctions.addtoLog("retryForServer object  Created for server :" + serverIP);
        }

        #region public functions
        public void StartTimer(int due, int Delay)
        {
            // The first tick runs after due milliseconds and then every Delay milliseconds; tState
            // is the same object that CheckTimer receives as inobj.
            retryTimer = new Timer(tCallback, tState, due, Delay    );
            tState.tmr = retryTimer;
            IsStarted = true;
            utilitiesFunctions.addtoLog("timerStarted for Server:" + MyServer.serverIP);
            
        }

        public void AddXMLData(Object inXMLData)
        {
            XMLData inXML = (XMLData)inXMLData;
            arrSendXML.Add(inXML);
            // XMLData.ID is static, so it counts files added across all RetryForServer instances,
            // not per server.
            XMLData.ID += 1;
        }
       
              
        #endregion

        #region private functions


       

        private void MyInit()
        {
            // the watchers add to it while a tick works on it
            arrSendXML = ArrayList.Synchronized(new ArrayList());
            logPath = structConfig.DetailedLogFile;
            MyServer = new StructServer();
            tState = new TimerState();
            tCallback = new TimerCallback(CheckTimer);
            killTimer = false;
        }
        private void CheckTimer(Object inobj)
        {
            utilitiesFunctions.addtoLog("(Servers.CheckTimer) called " + MyServer.serverIP);
            utilitiesFunctions.addtoLog(DateTime.Now.ToString());
            if (killTimer)
            {
                utilitiesFunctions.KillTimer(inobj);
            }
            else if (Interlocked.Exchange(ref ticking, 1) == 0)
            {
                TimerState state = (TimerState)inobj;

                
                for (int i = 0; i < arrSendXML.Count; i++)
                {
                    XMLData inXML = (XMLData)arrSendXML[i];



                    // send xml to server
                    arrSendXML[i] = inXML;
                    if (IsConnected(inXML))
                    {
                        utilitiesFunctions.addtoLog("(Servers.CheckTimer) XML sent by retry " + inXML.fileName);
                        // After RemoveAt the next file shifts into index i, so i-- makes the loop
                        // visit it instead of skipping it.
                        arrSendXML.RemoveAt(i);
                        arrSendXML.TrimToSize();
                        i--;
                    }
                }
                
                // Second pass: only files that failed this tick remain. Each gains one retry, and
                // when the count reaches 3 the file leaves this list for the fax route. With
                // counters starting at 0, that happens on the third failed tick. A file that
                // can't be moved to the fax folder stays, unless it is gone from the send folder.
                for (int i = 0; i < arrSendXML.Count; i++)
                {
                    XMLData inXML = (XMLData)arrSendXML[i];
                    inXML.retryCounter += 1;
                    arrSendXML[i] = inXML;
                    utilitiesFunctions.addtoLog("(Servers.CheckTimer) XML NOT sent by retry " + inXML.fileName+"retry number : "+inXML.retryCounter);
                    if ( inXML.retryCounter  >= 3)
                    {
                        utilitiesFunctions.addtoLog("(Servers.CheckTimer) XML sent To FAX System " + inXML.fileName);
                        // The entry leaves the list when the move succeeded, or when the source
                        // file is already missing, since a later move could then never succeed.
                        if (SendFax(inXML) || !File.Exists(structConfig.XmlSendFolder + "\\" + inXML.fileName))
                        {
                            arrSendXML.RemoveAt(i);
                            arrSendXML.TrimToSize();
                            i--;
                        }
                    }
                }
                // Once nothing is pending, the timer stops and this server is removed from
                // Servers. The lock that Servers' synchronized methods hold keeps AddToRetry from
                // adding a file in between.
                lock (typeof(Servers))
                {
                    if (arrSendXML.Count == 0)
                    {
                        utilitiesFunctions.KillTimer(inobj);
                        utilitiesFunctions.addtoLog("Timer Disposed for Server :" + MyServer.serverIP);
                        Servers.RemoveServer(MyServer.serverIP);

                    }
                    else
                    {
                        // Counts ticks that ended with files still pending; the count is only
                        // written to the log.
                        tState.counter++;
                        utilitiesFunctions.addtoLog("retry number " + tState.counter + " now :" + DateTime.Now.ToString());
                    }
                }
                ticking = 0;
            }
        }
        
        private bool SendFax(XMLData inXML)
        {
            string FiletoSendByFax = "";
            try
            {
                // Path.GetFileName drops any directory part for the destination, while the source
                // path below appends fileName to XmlSendFolder as given.
                FiletoSendByFax = sendFaxFolderPath + "\\" + Path.GetFileName(inXML.fileName);
                    
                utilitiesFunctions.addtoLog(" FiletoSend By Fax: " + FiletoSendByFax);
                // File.Move throws if the source is missing or the destination already exists; the
                // catch then returns false, and the file stays queued unless its source is gone.
                File.Move(structConfig.XmlSendFolder + "\\" + inXML.fileName, FiletoSendByFax);
                utilitiesFunctions.addtoLog(structConfig.DetailedLogFile, "-------------------------");
                utilitiesFunctions.addtoLog(structConfig.DetailedLogFile, "FileSent to Faxing System:" + inXML.fileName);

                // If RetryFax throws after the move, false is returned, yet CheckTimer still drops
                // the entry because the source file no longer exists.
                RetryFaxing.RetryFax(inXML, structConfig.FaxDue,structConfig.FaxInterval);
                
                return true;
            }
            catch (Exception e)
            {
                 utilitiesFunctions.addtoLog(structConfig.DetailedLogFile, "Problem On Faxing File: " + FiletoSendByFax);
                 utilitiesFunctions.addtoLog(structConfig.DetailedLogFile, "error: " + e.Message); 
                 return false;
            }

        }

        private bool IsConnected(XMLData inXML)
        {
            utilitiesFunctions.addtoLog("(IsConnected function...)");
            
            // The send counts as successful only when the returned Data is exactly the string
            // "true"; any other value, including null, takes the disconnected branch.
            string output = Server1WindowsService.sendXMLData(inXML.fileName).Data;
            if (output == "true")
            {
                MyServer.status = 1;
                // The status is recorded both on this object and in Servers under the file's own
                // server field, not under MyServer.serverIP.
                Servers.SetServerStatus(inXML.server, 1);
                utilitiesFunctions.addtoLog("Server :" + MyServer.serverIP + " IsConnected = true " + " And sent data " + inXML.dataID + " data : " + inXML.Data);
                utilitiesFunctions.addtoLog(structConfig.SentFilesLogFile, "data:" +inXML.Data);
                return true;
            }
            else
            {
                MyServer.status = 0;
                Servers.SetServerStatus(inXML.server, 0);
                utilitiesFunctions.addtoLog("Server :" + MyServer.serverIP + " DisConnected ");
                utilitiesFunctions.addtoLog(structConfig.DebugFile, "Server:" + MyServer.serverIP + "Is now Disconnected " + DateTime.Now.Date + "  " + DateTime.Now.Hour + "--" + DateTime.Now.Minute);
                
                return false;
            }

        }

        #endregion
    }
}
