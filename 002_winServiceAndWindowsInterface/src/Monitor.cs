/*
 * Shows every server in ServerStatusChecker.serversList with its status in one list and probe
 * errors in a second list. Both lists are rebuilt on each timer1 tick, on the Refresh Now button
 * and whenever the form is activated. On load, the 6000 ms designer interval is replaced by the
 * ini setting, and progressTimer is set to a hundredth of it, so the progress bar fills over one
 * refresh period.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace winServiceAndWindowsInterface
{
/// <summary>
/// Summary description for Monitor.
/// </summary>
	public class Monitor : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btn_refreshNow;
		private System.Windows.Forms.ListBox listServers;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.Timer progressTimer;
		private System.Windows.Forms.ListBox listErrors;
		private System.ComponentModel.IContainer components;

		public Monitor()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.btn_refreshNow = new System.Windows.Forms.Button();
			this.listServers = new System.Windows.Forms.ListBox();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.progressTimer = new System.Windows.Forms.Timer(this.components);
			this.listErrors = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 6000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// btn_refreshNow
			// 
			this.btn_refreshNow.Location = new System.Drawing.Point(456, 448);
			this.btn_refreshNow.Name = "btn_refreshNow";
			this.btn_refreshNow.Size = new System.Drawing.Size(80, 23);
			this.btn_refreshNow.TabIndex = 1;
			this.btn_refreshNow.Text = "Refresh Now";
			this.btn_refreshNow.Click += new System.EventHandler(this.btn_refreshNow_Click);
			// 
			// listServers
			// 
			this.listServers.Location = new System.Drawing.Point(24, 16);
			this.listServers.Name = "listServers";
			this.listServers.Size = new System.Drawing.Size(544, 303);
			this.listServers.TabIndex = 2;
			// 
			// progress
			// 
			this.progress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.progress.Location = new System.Drawing.Point(0, 478);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(576, 23);
			this.progress.Step = 1;
			this.progress.TabIndex = 3;
			// 
			// progressTimer
			// 
			this.progressTimer.Enabled = true;
			this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
			// 
			// listErrors
			// 
			this.listErrors.Location = new System.Drawing.Point(24, 328);
			this.listErrors.Name = "listErrors";
			this.listErrors.Size = new System.Drawing.Size(544, 108);
			this.listErrors.TabIndex = 4;
			// 
			// Monitor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 501);
			this.Controls.Add(this.listErrors);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.listServers);
			this.Controls.Add(this.btn_refreshNow);
			this.Name = "Monitor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Monitor";
			this.Load += new System.EventHandler(this.Monitor_Load);
			this.Activated += new System.EventHandler(this.Monitor_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Resetting the bar here keeps it in step with the refresh cycle that progressTimer
			// counts out.
			progress.Value = 0;
			RefreshInterface();
		}

		private void RefreshInterface()
		{
			listServers.Items.Clear();
			listErrors.Items.Clear();
			StructServer CurrentServer;
			for(int i=0;i<ServerStatusChecker.serversList.Count;i++)
			{
				CurrentServer=(StructServer)(ServerStatusChecker.serversList[i]);
				try
				{
					// An exception is caught per server, so one failing probe does not stop the
					// rest from being listed; that server keeps the status read from the list.
					CurrentServer.status=ServerStatusChecker.GetServerStatus(CurrentServer);
				}
				catch(Exception ex)
				{
					utilities.addtoLog("error on server:"+CurrentServer.name+" IP :"+CurrentServer.serverIP+"error : "+ex.Message);
					listErrors.Items.Add("server:"+CurrentServer.name+"IP="+CurrentServer.serverIP+" error"+ex.Message);
				}
				// A blank item is added and then replaced by index; the list was just cleared, so
				// item i belongs to this server. A status other than -2, 0 or 1 leaves the line
				// blank.
				listServers.Items.Add("");
				// -2: not set, 0: disconnected, 1: connected
				switch(CurrentServer.status)
				{
					case -2:
						listServers.Items[i]="Server: "+CurrentServer.name+" URL: "+CurrentServer.serverIP+"status : Not Set";
						break;
					case 0:
						listServers.Items[i]="Server: "+CurrentServer.name+" URL: "+CurrentServer.serverIP+"status : DisConnected!";	
						break;
					case 1:
						listServers.Items[i]="Server: "+CurrentServer.name+" URL: "+CurrentServer.serverIP+"status : Connected";
						break;
				}
			}
		}

		private void btn_refreshNow_Click(object sender, System.EventArgs e)
		{
			RefreshInterface();
		}

		private void Monitor_Activated(object sender, System.EventArgs e)
		{
			RefreshInterface();			
		}

		private void Monitor_Load(object sender, System.EventArgs e)
		{
			IniStructure ini=IniStructure.ReadIni(structConfig.ConfigrationsFile);
			
			// int.Parse throws if the key is missing or not a number.
			timer1.Interval=int.Parse(ini.GetValue("Configrations","RegisteredInterval"));
			// With 6000 this gives 60 ms, so 100 steps take one refresh period; a setting below
			// 100 gives 0, which a Windows Forms Timer rejects.
			progressTimer.Interval=timer1.Interval/100;
		}

		private void progressTimer_Tick(object sender, System.EventArgs e)
		{
			// Stops at Maximum (100, since the designer does not change it), because the
			// ProgressBar rejects a higher Value.
			if(progress.Value<progress.Maximum)
				progress.Value+=1;
		}
			
	}
}
