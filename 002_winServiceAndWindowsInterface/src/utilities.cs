/*
 * Builds, shows, logs and stores notification records for the monitoring program. Each Notify
 * overload fills a fresh StructDisplayInfo, starting from initilize and then setting more fields
 * as its parameter list grows, and hands the record to a new NotifyMe. showNotifyForm turns a
 * record into a visible Details window through FillNotificationData. AddEventToDatabase and
 * GetEventFromDatabase move the same twenty fields into and out of tblNotification, and
 * GetLastNotifyID and SetLastNotifyID keep a counter in the monitor's INI file. Both addtoLog
 * overloads share one static lock, and the log path, INI path and connection string all come from
 * structConfig.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Notification;
using System.Data.SqlClient;
namespace winServiceAndWindowsInterface
{
    /// <summary>
    /// Summary description for utilities.
    /// </summary>
    /// 
    public class utilities
    {
        /// <summary>
        /// Takes a plain object so it fits the shape of a timer callback; the state must be a
        /// TimerState, or the cast throws InvalidCastException before anything is disposed.
        /// </summary>
        public static void KillTimer(object state)
        {
            TimerState ts = (TimerState)state;
            // The null check lets this run more than once for the same state; only the first call
            // disposes the timer.
            if (ts.tmr != null)
            {
                ts.tmr.Dispose();
                // Clearing the reference after Dispose is what makes a later call skip the
                // Dispose.
                ts.tmr = null;
            }
        }

        #region Notification
        //====================================================================================
        // Show the notification window
        //====================================================================================
        public static void showNotifyForm(StructDisplayInfo myDisplayInfo)
        {
            // The constructor makes the form's controls, which FillNotificationData fills.
            Notification.Details frm = new Details();

            //Fill the form with the event info
            frm = FillNotificationData(frm, myDisplayInfo);

            switch (myDisplayInfo.NotifySourceInt)
            {
                case (int)StructDisplayInfo.SourceEnum.ManualNotify:
                    {
                        break;
                    }

                case (int)StructDisplayInfo.SourceEnum.SQLMon:
                    {
                        break;
                    }

                case (int)StructDisplayInfo.SourceEnum.FileMon:
                    {
                        break;
                    }

                case (int)StructDisplayInfo.SourceEnum.ServerMon:
                    {
                        break;
                    }
            }
            // Show is non-modal, so this returns as soon as the window is displayed and the form
            // stays open on its own.
            frm.Show();
        }

        //====================================================================================
        // Clear the log file
        //====================================================================================
        public static void clearLogFile(string logPath)
        {
            // Opening with append set to false is what empties the file, and it creates the file
            // if it is absent; the empty Write that follows adds no text.
            StreamWriter logFile = new StreamWriter(logPath, false);
            logFile.Write("");
            logFile.Close();
        }

        //====================================================================================
        // Return the content of the ini file
        //====================================================================================
        public static string GetFileContent(string fileName)
        {
            // Starts empty, so a missing or unreadable file yields an empty string instead of an
            // exception; a caller cannot tell that case from a file that really is empty.
            string fileContent = "";
            // Any failure to open or read is written to the detailed log with the method name and
            // a timestamp, and then the empty string is returned.
            try
            {
                StreamReader objFileReader = new StreamReader(fileName);
                fileContent = objFileReader.ReadToEnd();
                objFileReader.Close();
            }
            catch (Exception ex)
            {
                //error and log it to file
                addtoLog("(GetFileContent)" + System.DateTime.Now.ToString() + "error" + ex.Message);

            }
            finally
            {
            }

            return fileContent;
        }

        //====================================================================================
        // Add New Event To The Log File
        //====================================================================================
        public static void addtoLog(string text)
        {
            // Both addtoLog overloads take this same lock, so a write to the detailed log also
            // waits for a write to any other file, and the reverse.
            lock (logLock)
            {
                // The file is opened in append mode for each line and created if missing, so
                // nothing holds it open between calls.
                StreamWriter logFile = new StreamWriter(structConfig.DetailedLogFile, true);
                try
                {
                    logFile.WriteLine(text);
                }
                finally
                {
                    // Closing in finally releases the file even when WriteLine throws, so the next
                    // writer waiting on the lock can open it.
                    logFile.Close();
                }
            }
        }

        // The checker threads log at once, and a second open of a log file fails while the first
        // is open, so one line is written at a time.
        static object logLock = new object();

        //====================================================================================
        // Add New Event To a given Log File
        //====================================================================================
        public static void addtoLog(string inFileName, string inText)
        {
            lock (logLock)
            {
                // Same as the overload above, but the caller picks the file; the path must be
                // writable, or the StreamWriter constructor throws inside the lock and the
                // exception goes back to the caller.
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

        //====================================================================================
        // Throw simple notify
        //====================================================================================
        public static void Notify(string title, string prifeInfo)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            // initilize runs before any field is set, so every assignment below overrides whatever
            // it leaves; this overload sets neither ShowForm nor AddtoDatabase, so both keep their
            // initilize values.
            myDisplayInfo.initilize();
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            // Notify is the default type for overloads that take no type argument.
            myDisplayInfo.TypeInt = (int)StructDisplayInfo.Typeenum.Notify;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);

        }

        //====================================================================================
        // Throw simple notify
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo)
        {

            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            myDisplayInfo.initilize();
            // The enum is stored as its integer value, which AddEventToDatabase writes to the Type
            // column and GetEventFromDatabase reads back with int.Parse.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw simple notify
        //====================================================================================
        public static void Notify(string title, string prifeInfo, string formMainText)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            // From this overload on, ShowForm and AddtoDatabase are set explicitly instead of
            // being left to initilize.
            myDisplayInfo.initilize();
            myDisplayInfo.TypeInt = (int)StructDisplayInfo.Typeenum.Notify;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            // The window caption repeats the popup title; FillNotificationData falls back to its
            // fixed caption only when this is empty.
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            // Stamped with the current local time, formatted by the current culture; the value
            // stays a string all the way to the database column.
            myDisplayInfo.DateTimeOfEvent = System.DateTime.Now.ToString();

            myDisplayInfo.TypeInt = (int)StructDisplayInfo.Typeenum.Notify;
            // Both flags travel with the record to NotifyMe; this overload always asks for the
            // form and never for a database row.
            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = false;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }
        //====================================================================================
        // Throw simple notify
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();

            myDisplayInfo.initilize();
            // Takes the caller's type, so an alert can carry a type other than Notify while still
            // setting the caption, main title and time stamp.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.DateTimeOfEvent = System.DateTime.Now.ToString();
            myDisplayInfo.ShowForm = true;
            // Same as the overload above, with the caller's type instead of Notify.
            myDisplayInfo.AddtoDatabase = false;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            // The first overload that lets the caller decide whether the event is also meant to be
            // stored through AddtoDatabase.
            myDisplayInfo.initilize();
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            // The time stamp comes from the clock here; the overloads further down take it as an
            // argument instead.
            myDisplayInfo.DateTimeOfEvent = System.DateTime.Now.ToString();

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            // No event time is assigned in this overload, so DateTimeOfEvent keeps whatever
            // initilize gives it, and FillNotificationData shows the date labels only if that
            // value is non-empty.
            myDisplayInfo.initilize();
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            // lblDetails becomes the caption over the details text box, and details its contents;
            // FillNotificationData reveals both only when details is non-empty.
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, string EventDateTime, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            // Takes the event time as a ready-made string and stores it untouched, so the caller
            // controls its format, for example the time a monitored event actually happened rather
            // than when the popup was raised.
            myDisplayInfo.initilize();
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;
            // No parsing or checking is done on this value; any text, including an empty string,
            // is accepted.
            myDisplayInfo.DateTimeOfEvent = EventDateTime;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, string EventDateTime, string ServerIP, string ServerName, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            myDisplayInfo.initilize();
            // Adds the server fields; FillNotificationData shows the server group box when either
            // ServerName or ServerIP is non-empty.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;
            myDisplayInfo.DateTimeOfEvent = EventDateTime;
            // Server IP and name are set independently, so a caller can pass one and leave the
            // other empty, and only that pair of labels is revealed.
            myDisplayInfo.ServerIP = ServerIP;
            myDisplayInfo.ServerName = ServerName;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }


        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, string EventDateTime, string ServerIP, string ServerName, string lblInfo1, string info1, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            myDisplayInfo.initilize();
            // Adds the first info pair; the pair is shown only when info1 itself is non-empty,
            // whatever lblInfo1 holds.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;
            myDisplayInfo.DateTimeOfEvent = EventDateTime;
            myDisplayInfo.ServerIP = ServerIP;
            myDisplayInfo.ServerName = ServerName;
            // Info1 is the value and lblInfo1_title its caption; note the parameter order is
            // caption first, value second, the reverse of these two assignments.
            myDisplayInfo.Info1 = info1;
            myDisplayInfo.lblInfo1_title = lblInfo1;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, string EventDateTime, string ServerIP, string ServerName, string lblInfo1, string info1, string lblInfo2, string info2, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            myDisplayInfo.initilize();
            // Adds a second info pair on top of the first, in the same caption-then-value
            // parameter order.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;
            myDisplayInfo.DateTimeOfEvent = EventDateTime;
            myDisplayInfo.ServerIP = ServerIP;
            myDisplayInfo.ServerName = ServerName;
            myDisplayInfo.Info1 = info1;
            myDisplayInfo.lblInfo1_title = lblInfo1;
            // Info2 and its caption land in the lblInfo2 labels of the form and in the Info2 and
            // lblInfo2_title columns of tblNotification.
            myDisplayInfo.Info2 = info2;
            myDisplayInfo.lblInfo2_title = lblInfo2;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, string EventDateTime, string ServerIP, string ServerName, string lblInfo1, string info1, string lblInfo2, string info2, string fileName, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            myDisplayInfo.initilize();
            // Adds a file name, which FillNotificationData shows in its file name labels when
            // non-empty and AddEventToDatabase stores in the fileName column.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;
            myDisplayInfo.DateTimeOfEvent = EventDateTime;
            myDisplayInfo.ServerIP = ServerIP;
            myDisplayInfo.ServerName = ServerName;
            myDisplayInfo.Info1 = info1;
            myDisplayInfo.lblInfo1_title = lblInfo1;
            myDisplayInfo.Info2 = info2;
            myDisplayInfo.lblInfo2_title = lblInfo2;
            // A null file name passes through here unchanged; AddEventToDatabase turns nulls into
            // empty strings before writing.
            myDisplayInfo.fileName = fileName;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }

        //====================================================================================
        // Throw complete popup notify with details
        //====================================================================================
        public static void Notify(StructDisplayInfo.Typeenum type, string title, string prifeInfo, string formMainText, string lblDetails, string Details, string EventDateTime, string ServerIP, string ServerName, string lblInfo1, string info1, string lblInfo2, string info2, string fileName, string footer, bool AddtoDatabase)
        {
            //Fil notify data struct
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();
            myDisplayInfo.initilize();
            // The widest overload, adding a footer to everything the previous one sets.
            myDisplayInfo.TypeInt = (int)type;
            myDisplayInfo.popupTitle = title;
            myDisplayInfo.popupPrifeInfo = prifeInfo;
            myDisplayInfo.frmText = title;
            myDisplayInfo.Maintitle = formMainText;
            myDisplayInfo.lblDetails = lblDetails;
            myDisplayInfo.details = Details;
            myDisplayInfo.DateTimeOfEvent = EventDateTime;
            myDisplayInfo.ServerIP = ServerIP;
            myDisplayInfo.ServerName = ServerName;
            myDisplayInfo.Info1 = info1;
            myDisplayInfo.lblInfo1_title = lblInfo1;
            myDisplayInfo.Info2 = info2;
            myDisplayInfo.lblInfo2_title = lblInfo2;
            myDisplayInfo.fileName = fileName;
            // FillNotificationData does not place Footer on the form; it reaches the Footer column
            // through AddEventToDatabase and comes back through GetEventFromDatabase.
            myDisplayInfo.Footer = footer;

            myDisplayInfo.ShowForm = true;
            myDisplayInfo.AddtoDatabase = AddtoDatabase;

            //Add notify to the queue
            new NotifyMe(myDisplayInfo);
        }


        //====================================================================================
        // Retrieve the last ID 
        //====================================================================================
        public static int GetLastNotifyID()
        {
            // Reads the whole INI file on every call; int.Parse throws if the stored text is not a
            // whole number, and no default is supplied.
            IniStructure structValue = IniStructure.ReadIni(structConfig.MonitorConfigrationsFile);
            // The counter lives under the Interface section with the key LastID, the same pair
            // SetLastNotifyID writes.
            return int.Parse(structValue.GetValue("Interface", "LastID"));
        }

        //====================================================================================
        // Store the last ID 
        //====================================================================================
        public static void SetLastNotifyID(int newID)
        {
            // Reads the whole file, changes one key in memory and writes everything back, so the
            // rest of the file is rewritten from what ReadIni loaded.
            IniStructure structValue = IniStructure.ReadIni(structConfig.MonitorConfigrationsFile);
            // The new value is written as its decimal text, for example 42 becomes "42", which
            // GetLastNotifyID can parse back.
            structValue.ModifyValue("Interface", "LastID", newID.ToString());
            IniStructure.WriteIni(structValue, structConfig.MonitorConfigrationsFile);
        }


        //====================================================================================
        // Fill notification form with data
        //====================================================================================

        /// <param name="inDetails">The form to be prprtied.</param>
        /// <param name="myDisplayInfo">The event Info.</param>
        /// <returns>The notification form.</returns>
        public static Details FillNotificationData(Details inDetails, StructDisplayInfo myDisplayInfo)
        {
            // Any exception while filling is logged and swallowed, and the partly filled form is
            // still returned to the caller.
            try
            {
                // The form keeps the whole record as well as the copied texts.
                inDetails.Info = myDisplayInfo;

                // A non-empty caption is used as given; an empty one is replaced by the fixed
                // "Attention ! " text.
                if (myDisplayInfo.frmText != "")
                    inDetails.Text = myDisplayInfo.frmText;
                else
                    inDetails.Text = "Attention ! ";

                // Each section below is only ever switched to visible when its value is non-empty;
                // nothing here hides a control, so for empty values the visibility is whatever the
                // Details constructor set.
                if (myDisplayInfo.Maintitle != "")
                {
                    inDetails.lblTitle.Visible = true;
                    inDetails.lblTitle.Text = myDisplayInfo.Maintitle;
                }

                // Only the Info1 branch turns on groupBoxMoreInfo, and it sets caption and value
                // together.
                if (myDisplayInfo.Info1 != "")
                {
                    inDetails.groupBoxMoreInfo.Visible = true;
                    inDetails.lblInfo1_title.Visible = true;
                    inDetails.lblInfo1_title.Text = myDisplayInfo.lblInfo1_title;
                    inDetails.lblInfo1.Visible = true;
                    inDetails.lblInfo1.Text = myDisplayInfo.Info1;
                }

                // The Info2 title label is made visible here, and the value label gets its text.
                if (myDisplayInfo.Info2 != "")
                {
                    inDetails.lblInfo2_title.Visible = true;
                    inDetails.lblInfo2_title.Text = myDisplayInfo.lblInfo2_title;
                    inDetails.lblInfo2.Text = myDisplayInfo.Info2;
                }

                // Caption and text are both set before the two controls are revealed, so they
                // appear already filled.
                if (myDisplayInfo.details != "")
                {
                    inDetails.lblDetails_title.Text = myDisplayInfo.lblDetails;
                    inDetails.txtDetails.Text = myDisplayInfo.details;
                    inDetails.lblDetails_title.Visible = true;
                    inDetails.txtDetails.Visible = true;
                }

                // Either the server name or the IP on its own is enough to show groupServerInfo;
                // setting Visible twice when both are present does no harm.
                if (myDisplayInfo.ServerName != "")
                {
                    inDetails.groupServerInfo.Visible = true;
                    inDetails.lblServerName.Text = myDisplayInfo.ServerName;
                    inDetails.lblServerName_title.Visible = true;
                    inDetails.lblServerName.Visible = true;
                }

                if (myDisplayInfo.ServerIP != "")
                {
                    inDetails.groupServerInfo.Visible = true;
                    inDetails.lblServerIP.Text = myDisplayInfo.ServerIP;
                    inDetails.lblServerIP.Visible = true;
                    inDetails.lblServerIP_title.Visible = true;
                }

                // The file name section has no group box of its own; only its two labels are
                // revealed.
                if (myDisplayInfo.fileName != "")
                {
                    inDetails.lblFileName.Text = myDisplayInfo.fileName;
                    inDetails.lblfileName_title.Visible = true;
                    inDetails.lblFileName.Visible = true;
                }

                // DateTimeOfEvent is already a string, so ToString here returns the same text.
                if (myDisplayInfo.DateTimeOfEvent != "")
                {
                    inDetails.lblDateTime_title.Visible = true;
                    inDetails.lblDateTime.Visible = true;
                    inDetails.lblDateTime.Text = myDisplayInfo.DateTimeOfEvent.ToString();
                }
                inDetails.lblDateTime.Text = myDisplayInfo.DateTimeOfEvent;
            }
            catch (Exception e)
            {
                // The method name and time are logged with the message; the exception does not
                // reach showNotifyForm.
                addtoLog("(utilities.FillNotificationData)" + System.DateTime.Now.ToString() + " " + e.Message);
            }
            // Returns the same form instance it was given, which showNotifyForm assigns back to
            // its own variable.
            return inDetails;
        }






        //====================================================================================
        // Add Notification Info to DataBase
        //====================================================================================

        /// <param name="myDisplayInfo">The event Info.</param>
        /// <returns>True if event added to table successfully.</returns>
        public static bool AddEventToDatabase(StructDisplayInfo myDisplayInfo)
        {


            // Each call leaves several lines in the detailed log: entry, SQL text, data source,
            // and then success or error.
            addtoLog("(AddEventToDatabase)" + System.DateTime.Now.ToString());

            // The twenty column names here and the twenty parameter names below must stay matched
            // by name; the values are bound by name, so the AddWithValue calls can be in any
            // order.
            string sql = "insert into tblNotification (";
            sql += " ID,Type,Source,Seen,ShowForm,Maintitle,frmText,fileName,details,lblDetails,lblInfo1_title,Info1,lblInfo2_title,Info2,ServerName,ServerIP,lbldateTime,DateTimeOfEvent,lblFooter_title,Footer";
            //======================================Values==============================
            sql += ")";
            // The column list ends with ")" directly before "values(", which still forms valid SQL
            // without a space.
            sql += "values(";
            sql += "@ID,@Type,@Source,@Seen,@ShowForm,@Maintitle,@frmText,@fileName,@details,@lblDetails,@lblInfo1_title,@Info1,@lblInfo2_title,@Info2,@ServerName,@ServerIP,@lbldateTime,@DateTimeOfEvent,@lblFooter_title,@Footer";
            sql += ")";

            // This logs the statement with its placeholders, not the values, so event texts do not
            // appear in the log here.
            addtoLog("(AddToDatabase)" + System.DateTime.Now.ToString() + "sql:" + sql);
            SqlConnection myConnection = null;
            try
            {
                // If the connection string is malformed the constructor throws, myConnection stays
                // null, and the catch returns false.
                myConnection = new SqlConnection(structConfig.interfacedbConnectionString);

                // DataSource holds only the server part of the connection string, so that is all
                // this line records despite its label.
                addtoLog("(AddEventToDatabase) ConnectionString: " + myConnection.DataSource + System.DateTime.Now.ToString());
                myConnection.Open();
                SqlCommand mySqlcom = new SqlCommand(sql, myConnection);
                // The ID is taken from the record and inserted explicitly rather than generated by
                // the database, so it must already be set on myDisplayInfo.
                mySqlcom.Parameters.AddWithValue("@ID", myDisplayInfo.ID);
                mySqlcom.Parameters.AddWithValue("@Type", myDisplayInfo.TypeInt);
                mySqlcom.Parameters.AddWithValue("@Source", myDisplayInfo.NotifySourceInt);
                // Both flags go through boolToInt, so the database receives 1 or 0 instead of a
                // bool.
                mySqlcom.Parameters.AddWithValue("@Seen", boolToInt(myDisplayInfo.Seen));
                mySqlcom.Parameters.AddWithValue("@ShowForm", boolToInt(myDisplayInfo.ShowForm));
                // A parameter whose value is null is treated by SqlClient as not supplied and the
                // command fails, so each string field falls back to an empty string.
                mySqlcom.Parameters.AddWithValue("@Maintitle", myDisplayInfo.Maintitle ?? "");
                mySqlcom.Parameters.AddWithValue("@frmText", myDisplayInfo.frmText ?? "");
                mySqlcom.Parameters.AddWithValue("@fileName", myDisplayInfo.fileName ?? "");
                mySqlcom.Parameters.AddWithValue("@details", myDisplayInfo.details ?? "");
                mySqlcom.Parameters.AddWithValue("@lblDetails", myDisplayInfo.lblDetails ?? "");
                mySqlcom.Parameters.AddWithValue("@lblInfo1_title", myDisplayInfo.lblInfo1_title ?? "");
                mySqlcom.Parameters.AddWithValue("@Info1", myDisplayInfo.Info1 ?? "");
                mySqlcom.Parameters.AddWithValue("@lblInfo2_title", myDisplayInfo.lblInfo2_title ?? "");
                mySqlcom.Parameters.AddWithValue("@Info2", myDisplayInfo.Info2 ?? "");
                mySqlcom.Parameters.AddWithValue("@ServerName", myDisplayInfo.ServerName ?? "");
                mySqlcom.Parameters.AddWithValue("@ServerIP", myDisplayInfo.ServerIP ?? "");
                mySqlcom.Parameters.AddWithValue("@lbldateTime", myDisplayInfo.lbldateTime ?? "");
                mySqlcom.Parameters.AddWithValue("@DateTimeOfEvent", myDisplayInfo.DateTimeOfEvent ?? "");
                mySqlcom.Parameters.AddWithValue("@lblFooter_title", myDisplayInfo.lblFooter_title ?? "");
                mySqlcom.Parameters.AddWithValue("@Footer", myDisplayInfo.Footer ?? "");
                // A failed insert, for example a duplicate ID or a missing column, throws here and
                // ends in the catch below.
                mySqlcom.ExecuteNonQuery();
                addtoLog("(AddToDatabase) Event Added To DataBase Successfully " + System.DateTime.Now.ToString());
                // Closing here and again in finally is harmless, since Close on an already closed
                // SqlConnection does nothing.
                myConnection.Close();
            }
            catch (Exception e)
            {
                addtoLog("(AddEventToDatabase)error:" + e.Message);
                // The finally block still runs after this return, so the connection is closed
                // before false reaches the caller.
                return false;
            }
            finally
            {
                // The null check covers the case where the SqlConnection constructor itself threw.
                if (myConnection != null)
                    myConnection.Close();
            }

            // True only when the insert ran without an exception.
            return true;
        }

        //====================================================================================
        // Retrieve the event info from the database
        //====================================================================================
        public static StructDisplayInfo GetEventFromDatabase(decimal DBEventID)
        {
            // Created without initilize; every field this method fills comes straight from the
            // database row.
            StructDisplayInfo myDisplayInfo = new StructDisplayInfo();

            SqlConnection myConnection = new SqlConnection(structConfig.interfacedbConnectionString);
            string sql = "select ";
            sql += "ID,Type,Source,Seen,ShowForm,Maintitle,frmText,fileName,details,lblDetails,lblInfo1_title,Info1,lblInfo2_title,Info2,ServerName,ServerIP,lbldateTime,DateTimeOfEvent,lblFooter_title,Footer";
            // The decimal ID is appended as text, and the columns are selected in exactly the
            // order that the GetValue indexes 0 to 19 below rely on, so adding or moving a column
            // here means renumbering those reads.
            sql += " from tblNotification where ID =" + DBEventID;

            SqlCommand myCom = new SqlCommand(sql, myConnection);
            addtoLog("(GetEventFromDatabase) SQL Statment:" + sql + System.DateTime.Now.ToString());
            // Unlike AddEventToDatabase, nothing in this method catches exceptions, so a
            // connection, query or parse failure reaches the caller.
            myConnection.Open();
            SqlDataReader dr = myCom.ExecuteReader();

            // The result of Read is not checked; if no row has that ID, the first GetValue call
            // throws.
            dr.Read();
            // Numbers go through their text form, so a NULL in ID, Type or Source makes int.Parse
            // throw.
            myDisplayInfo.ID = int.Parse(dr.GetValue(0).ToString());
            myDisplayInfo.TypeInt = int.Parse(dr.GetValue(1).ToString());
            myDisplayInfo.NotifySourceInt = int.Parse(dr.GetValue(2).ToString());
            // bool.Parse accepts "True" or "False", which is what a bit column returns as text;
            // text such as "1" or "0" would make it throw.
            myDisplayInfo.Seen = bool.Parse(dr.GetValue(3).ToString());
            myDisplayInfo.ShowForm = bool.Parse(dr.GetValue(4).ToString());
            // DBNull.ToString gives an empty string, so NULL text columns come back as "", which
            // FillNotificationData treats as absent.
            myDisplayInfo.Maintitle = dr.GetValue(5).ToString();
            myDisplayInfo.frmText = dr.GetValue(6).ToString();
            myDisplayInfo.fileName = dr.GetValue(7).ToString();
            myDisplayInfo.details = dr.GetValue(8).ToString();
            myDisplayInfo.lblDetails = dr.GetValue(9).ToString();
            myDisplayInfo.lblInfo1_title = dr.GetValue(10).ToString();
            myDisplayInfo.Info1 = dr.GetValue(11).ToString();
            myDisplayInfo.lblInfo2_title = dr.GetValue(12).ToString();
            myDisplayInfo.Info2 = dr.GetValue(13).ToString();
            myDisplayInfo.ServerName = dr.GetValue(14).ToString();
            myDisplayInfo.ServerIP = dr.GetValue(15).ToString();
            myDisplayInfo.lbldateTime = dr.GetValue(16).ToString();
            myDisplayInfo.DateTimeOfEvent = dr.GetValue(17).ToString();
            myDisplayInfo.lblFooter_title = dr.GetValue(18).ToString();
            myDisplayInfo.Footer = dr.GetValue(19).ToString();

            // The reader is closed before its connection, since the reader keeps the connection in
            // use while open.
            dr.Close();
            myConnection.Close();
            return myDisplayInfo;
        }

        public static void XmlNotify(StructDisplayInfo inInfo, string fileName)
        {
        }

        //====================================================================================
        // Convert booleans to ints for database use 
        //====================================================================================
        public static int boolToInt(bool Input)
        {
            // Maps true to 1 and false to 0; used for the Seen and ShowForm parameters of the
            // insert.
            if (Input)
                return 1;
            else
                return 0;
        }

        #endregion
    }
}
