/*
 * Shows a tray icon for controlling a Windows service, runs a periodic status check, and raises a
 * popup when a file in a watched folder changes size. Main calls MyInit, which loads the
 * configuration, starts the check timer, wires the file watcher to frm and builds the tray menu.
 * It then creates frm's handle and runs a message loop with no main form until Exit. Menu items
 * are reached by position, so Stop/Run at 3 and 4 and Checker ON/OFF at 5 and 6 must keep their
 * add order, and the handlers flip each pair's Enabled flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ServiceProcess;
using System.IO;

namespace winServiceAndWindowsInterface
{	
	internal class serviceInterface:System.Windows.Forms.Form
	{
		/// <summary>
		/// With NotifyFilter set to Size alone, Changed fires only when a file's size changes, not
		/// for other writes such as attribute updates.
		/// </summary>
		static private FileSystemWatcher notifyFileWatcher = new FileSystemWatcher();
        public static NotifyFrm frm=new NotifyFrm();
        static string ServiceName = "Server1WindowsService";
		static string strTip = "Monitor/Control Windows Service";
		static System.Windows.Forms.NotifyIcon serviceIcon;
		static System.Windows.Forms.ContextMenu serviceContext;
		static System.Windows.Forms.Timer CheckerTimer = new Timer();
		
		static ServiceController windowsServiceController;

        static void MyInit()
        {
                        // Must run first, because the timer interval, the watched path and both
                        // icon paths are read from the loaded configuration.
                        structConfig.LoadiniVaues(); 
         
			// A Windows Forms timer rejects an interval below 1 with ArgumentOutOfRangeException,
			// and the Path setter below throws ArgumentException for a folder that doesn't exist;
			// neither is caught here.
			CheckerTimer.Interval = structConfig.RegisteredInterval;
			CheckerTimer.Tick+=new EventHandler(CheckerTimerTic); 
			CheckerTimer.Enabled=true;
			
                        notifyFileWatcher.Path = structConfig.prifePath; 
                        notifyFileWatcher.EnableRaisingEvents = true; 
                        notifyFileWatcher.NotifyFilter = NotifyFilters.Size; 
                        notifyFileWatcher.Changed += new FileSystemEventHandler(notifyFileWatcher_Changed); 
                        // The popup is a form, so the events are handed to the thread of frm,
                        // whose handle Main makes.
                        notifyFileWatcher.SynchronizingObject = frm;
                 
		
          // A failure while building the icon or menu only shows a message; the app keeps running,
          // possibly with no tray icon.
          try
				{
					serviceIcon = new System.Windows.Forms.NotifyIcon();
					serviceIcon.Text=strTip;
					// The icon stays hidden until the menu is built and attached, and appears at
					// the Visible=true that follows.
					serviceIcon.Visible = false;
					serviceContext = new System.Windows.Forms.ContextMenu();
					CreateMenu();
					serviceIcon.ContextMenu = serviceContext;
					serviceIcon.Visible = true;
				}

				catch (Exception exp)
				{
					MessageBox.Show(exp.Message);
				}
 
		}

        [STAThread]
		static void Main()
		{
                          MyInit();
			// Show followed by Hide creates frm's window handle without leaving it on screen; the
			// watcher needs that handle to marshal its events onto this thread.
			frm.Show();
			frm.Hide();
			// Runs with no main form, so only Application.Exit ends the loop.
			Application.Run();
		}

		static void CheckerTimerTic(object sender, EventArgs e)
		{
			utilities.addtoLog("(checkTimerTic)"+DateTime.Now.ToString());
			// Forms timer ticks arrive on the UI thread, so this check runs between menu and
			// watcher events, never alongside them.
			ServerStatusChecker.GetServersStatus(true);
		}

		static void CreateMenu()
		{
                  
		
			// Each Click handler is bound by index, so the index must match how many items were
			// added before it.
			serviceContext.MenuItems.Add("Monitor");
			serviceContext.MenuItems[0].Click+=new EventHandler(Monitor);

			serviceContext.MenuItems.Add("Configuration");
			serviceContext.MenuItems[1].Click+=new EventHandler(Configration);

			serviceContext.MenuItems.Add("View Log Files");
			serviceContext.MenuItems[2].Click+=new EventHandler(ViewLogFiles);
			
			serviceContext.MenuItems.Add("Stop Service");
			serviceContext.MenuItems[3].Click+=new EventHandler(StopService);
			
			serviceContext.MenuItems.Add("Run Service");
			serviceContext.MenuItems[4].Click += new EventHandler(RunService);

			// GetServiceStatus yields 1 for Running, 0 for Stopped and -1 for any pending or
			// paused state, or a service that can't be read; on -1 neither Stop nor Run is
			// disabled and the icon is the stopped one.
			switch(GetServiceStatus())
			{
				// For example, a running service leaves Stop (3) enabled, disables Run (4) and
				// shows the running icon.
				case 1:
					serviceContext.MenuItems[4].Enabled=false;   
                                    IconChange(new System.Drawing.Icon(structConfig.skinServiceRunningIconPath));  
                                      break;
                              case 0:
					serviceContext.MenuItems[3].Enabled=false;   
                                    IconChange(new System.Drawing.Icon(structConfig.skinServiceStopIconPath));  
                                    break;
                              default:
                                    IconChange(new System.Drawing.Icon(structConfig.skinServiceStopIconPath));
                                    break;
			}

			// Starts disabled because MyInit already enabled the timer, so only Checker OFF makes
			// sense at startup.
			serviceContext.MenuItems.Add("Checker ON");
			serviceContext.MenuItems[5].Enabled=false;
			serviceContext.MenuItems[5].Click+=new EventHandler(CheckerON);

			serviceContext.MenuItems.Add("Checker OFF");
			serviceContext.MenuItems[6].Click+=new EventHandler(CheckerOFF);

                        serviceContext.MenuItems.Add("ShowAllNotifications");
			serviceContext.MenuItems[7].Click += new EventHandler(ShowNotifiesForm);
                       
			serviceContext.MenuItems.Add("Exit");
			serviceContext.MenuItems[8].Click+=new EventHandler(Exit);
		}

		static void Monitor(object sender, EventArgs e)
		{
			Monitor monitorForm = new Monitor();			
			monitorForm.Show();
		}

		static void ViewLogFiles(object sender, EventArgs e)
		{
			frmLogFiles LogFilesForm = new frmLogFiles();
			LogFilesForm.Show();
		}

		static void Exit(object sender, EventArgs e)
		{
			// Hiding the icon first keeps a stale icon from lingering in the tray after the
			// process ends.
			serviceIcon.Visible=false;					
			Application.Exit();
		}

		static void Configration(object sender, EventArgs e)
		{
			frmConfigration configForm = new frmConfigration();
			configForm.Show();
		}
 
		static void StopService(object sender, EventArgs e)
		{
			windowsServiceController = new ServiceController(ServiceName);
			// A fresh controller reads the current status, and nothing happens unless it is
			// Running. Stop sends the request without waiting, so the menu, popup and icon update
			// before the service has actually stopped.
			if(windowsServiceController.Status==ServiceControllerStatus.Running)
			{
				windowsServiceController.Stop();
				serviceContext.MenuItems[3].Enabled=false;
				serviceContext.MenuItems[4].Enabled=true;




				utilities.Notify(StructDisplayInfo.Typeenum.Alart,"Stopped","Service Now Is stopped","Stopped!",true);
                        IconChange(new System.Drawing.Icon(structConfig.skinServiceStopIconPath));  
			 
			}
		}

		static void CheckerON(object sender, EventArgs e)
		{
			CheckerTimer.Enabled= true;
			serviceContext.MenuItems[5].Enabled=false;
			serviceContext.MenuItems[6].Enabled=true;
			utilities.addtoLog("(CheckerOn)"+DateTime.Now.ToString());
			utilities.Notify(StructDisplayInfo.Typeenum.Notify,"Checker ON","Timer Checker Now Enabled");
		}

		static void CheckerOFF(object sender, EventArgs e)
		{
			// Stopping the timer pauses the periodic check only; the file watcher keeps raising
			// popups.
			CheckerTimer.Enabled=false;
			serviceContext.MenuItems[5].Enabled=true;
			serviceContext.MenuItems[6].Enabled=false;
			utilities.addtoLog("(CheckerOFF)"+DateTime.Now.ToString());
			utilities.Notify(StructDisplayInfo.Typeenum.Alart,"Checker OFF","Timer Checker Now Disabled");
		}

		static void RunService(object sender, EventArgs e)
		{
			windowsServiceController = new ServiceController(ServiceName);
			 
			// Only a Stopped service is started; pending or paused states leave the menu and icon
			// unchanged.
			if(windowsServiceController.Status==ServiceControllerStatus.Stopped)
			{
				windowsServiceController.Start();
				serviceContext.MenuItems[3].Enabled=true;
				serviceContext.MenuItems[4].Enabled=false;
				utilities.Notify(StructDisplayInfo.Typeenum.Alart,"Running","Service Now Is Running","Service Running",true);
                        IconChange(new System.Drawing.Icon(structConfig.skinServiceRunningIconPath));  
			}
		 
		}

		static void notifyFileWatcher_Changed(object sender, FileSystemEventArgs e)
		{
									// This runs on the UI thread, through the watcher's SynchronizingObject.
									Notify(e.FullPath);
		}

		static int GetServiceStatus()
		{
			// Each call replaces the shared controller field, so the Stop and Run handlers never
			// reuse a controller built here.
			windowsServiceController = new ServiceController(ServiceName);
			try
			{
				windowsServiceController.Refresh();
				switch(windowsServiceController.Status)
				{
					case ServiceControllerStatus.Running:
						return 1;				 
					case ServiceControllerStatus.Stopped:
						return 0;
				}
			}
			catch(InvalidOperationException)
			{
				// the service is not installed
			}
			 

            return-1;
		}

		protected new void Finalize()
		{
			serviceIcon.Dispose();
                     
		}
  
		static void IconChange(Icon inIcon)
		{
			// The new icon is assigned before the old one is disposed, so the tray never shows a
			// disposed icon. Each call loads a fresh Icon from file, and disposing the old one
			// keeps their handles from piling up.
			Icon oldIcon=serviceIcon.Icon;
			serviceIcon.Icon=inIcon;
			serviceIcon.Visible=true;
			if(oldIcon!=null)
				oldIcon.Dispose();
		}

		static void ShowNotifiesForm(object sender, EventArgs e)
		{
			frmShowEvents AllNotifiesForm = new frmShowEvents();
			AllNotifiesForm.Show();
		}

		/// <summary>
		/// Public and static so the watcher handler can call it with the changed file's full path;
		/// it runs once for each Changed event, so one write may raise more than one popup.
		/// </summary>
		public static void Notify(string fileName)
		{
                      StructDisplayInfo myDisplayInfo=new StructDisplayInfo();
                        myDisplayInfo.initilize(); 
			// The Notify type and the FileMon source tag the entry as a received file for the
			// notification history.
			myDisplayInfo.TypeInt=(int)StructDisplayInfo.Typeenum.Notify;
			myDisplayInfo.fileName=fileName;
			myDisplayInfo.ShowForm=true;
			myDisplayInfo.AddtoDatabase=true;
 
                  
              
                      
			myDisplayInfo.popupTitle="File Recived";
			myDisplayInfo.popupPrifeInfo="File recived";
			myDisplayInfo.NotifySourceInt=(int)StructDisplayInfo.SourceEnum.FileMon;
                 
                     // The file is read at once, while it may still be open for writing after the
                     // size change.
                     myDisplayInfo.details= utilities.GetFileContent(fileName);  
                      new NotifyMe(myDisplayInfo);
                      
  
		}
        }
}
