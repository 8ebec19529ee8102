namespace winServiceAndWindowsInterface
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Windows.Forms;

	/// <summary>
	/// The notifications stored in tblNotification; a chosen one opens in its Details window.
	/// </summary>
	public class frmShowEvents : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listEvents;
		private System.Windows.Forms.Button btnShow;
		/// <summary>
		/// The ID of each row of listEvents, at the same position.
		/// </summary>
		private ArrayList eventIDs = new ArrayList();
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmShowEvents()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listEvents = new System.Windows.Forms.ListBox();
			this.btnShow = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listEvents
			// 
			this.listEvents.Location = new System.Drawing.Point(16, 16);
			this.listEvents.Name = "listEvents";
			this.listEvents.Size = new System.Drawing.Size(544, 381);
			this.listEvents.TabIndex = 0;
			this.listEvents.DoubleClick += new System.EventHandler(this.btnShow_Click);
			// 
			// btnShow
			// 
			this.btnShow.Location = new System.Drawing.Point(485, 408);
			this.btnShow.Name = "btnShow";
			this.btnShow.TabIndex = 1;
			this.btnShow.Text = "Show";
			this.btnShow.Click += new System.EventHandler(this.btnShow_Click);
			// 
			// frmShowEvents
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 445);
			this.Controls.Add(this.btnShow);
			this.Controls.Add(this.listEvents);
			this.Name = "frmShowEvents";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "All Notifications";
			this.Load += new System.EventHandler(this.frmShowEvents_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void loadEvents()
		{
			listEvents.Items.Clear();
			eventIDs.Clear();
			try
			{
				SqlConnection myConnection = new SqlConnection(structConfig.interfacedbConnectionString);
				SqlCommand myCom = new SqlCommand("select ID, frmText, fileName, DateTimeOfEvent from tblNotification order by ID", myConnection);
				myConnection.Open();
				SqlDataReader dr = myCom.ExecuteReader();
				while(dr.Read())
				{
					eventIDs.Add(dr.GetValue(0));
					listEvents.Items.Add(dr.GetValue(0)+"  "+dr.GetValue(3)+"  "+dr.GetValue(1)+"  "+dr.GetValue(2));
				}
				dr.Close();
				myConnection.Close();
			}
			catch(Exception ex)
			{
				utilities.addtoLog("(frmShowEvents)" + System.DateTime.Now.ToString() + ex.Message);
			}
		}

		private void frmShowEvents_Load(object sender, System.EventArgs e)
		{
			loadEvents();
		}

		private void btnShow_Click(object sender, System.EventArgs e)
		{
			if(listEvents.SelectedIndex>=0)
				utilities.showNotifyForm(utilities.GetEventFromDatabase(Convert.ToDecimal(eventIDs[listEvents.SelectedIndex])));
		}

	}
}
