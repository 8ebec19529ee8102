/*
 * Defines a Windows Forms window with labels, a multiline text box and two group boxes, all laid
 * out by InitializeComponent. Every one of the nineteen controls starts hidden and holds
 * placeholder text, so other code must set Text and Visible on the public control fields before
 * anything shows. The public Info field holds the event being displayed. Dispose releases the
 * designer component container and then runs the base Form cleanup.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using winServiceAndWindowsInterface;

namespace Notification
{
	/// <summary>
	/// Window that shows the details of a received notification.
	/// </summary>
	public class Details : System.Windows.Forms.Form
	{
		/// <summary>
		/// The event shown; FillNotificationData keeps it here.
		/// </summary>
		public StructDisplayInfo Info;

		
		
		// the controls
		public System.Windows.Forms.Label lblDetails_title;
		public System.Windows.Forms.TextBox txtDetails;
		public System.Windows.Forms.Label lblTitle;
		public System.Windows.Forms.Label lblFooter;
		public System.Windows.Forms.Label lblFooter_title;
		public System.Windows.Forms.Label lblDateTime_title;
		public System.Windows.Forms.Label lblDateTime;
		/// <summary>
		/// Holds the two Info label pairs, so those labels show only when both they and this group
		/// are made visible.
		/// </summary>
		public System.Windows.Forms.GroupBox groupBoxMoreInfo;
		public System.Windows.Forms.Label lblInfo1;
		public System.Windows.Forms.Label lblInfo1_title;
		public System.Windows.Forms.Label lblInfo2_title;
		public System.Windows.Forms.Label lblInfo2;
		/// <summary>
		/// Holds the server name and IP labels, so those labels appear only when this group is also
		/// visible.
		/// </summary>
		public System.Windows.Forms.GroupBox groupServerInfo;
		public System.Windows.Forms.Label lblServerName;
		public System.Windows.Forms.Label lblServerName_title;
		public System.Windows.Forms.Label lblServerIP;
		public System.Windows.Forms.Label lblServerIP_title;
		public System.Windows.Forms.Label lblfileName_title;
		public System.Windows.Forms.Label lblFileName;
	
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent creates every control here, so the public control fields are
		/// non-null once the constructor returns.
		/// </summary>
		public Details()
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
			if ( disposing )
			{
				// InitializeComponent never creates the container, so components stays null unless
				// other code assigns it.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Runs whether or not disposing is true, so the base Form cleanup always happens.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		public void InitializeComponent()
		{
			this.lblServerName = new System.Windows.Forms.Label();
			this.lblServerName_title = new System.Windows.Forms.Label();
			this.lblDetails_title = new System.Windows.Forms.Label();
			this.txtDetails = new System.Windows.Forms.TextBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblFooter = new System.Windows.Forms.Label();
			this.lblFooter_title = new System.Windows.Forms.Label();
			this.lblDateTime_title = new System.Windows.Forms.Label();
			this.lblDateTime = new System.Windows.Forms.Label();
			this.groupBoxMoreInfo = new System.Windows.Forms.GroupBox();
			this.lblInfo2 = new System.Windows.Forms.Label();
			this.lblInfo2_title = new System.Windows.Forms.Label();
			this.lblInfo1_title = new System.Windows.Forms.Label();
			this.lblInfo1 = new System.Windows.Forms.Label();
			this.groupServerInfo = new System.Windows.Forms.GroupBox();
			this.lblServerIP = new System.Windows.Forms.Label();
			this.lblServerIP_title = new System.Windows.Forms.Label();
			this.lblFileName = new System.Windows.Forms.Label();
			this.lblfileName_title = new System.Windows.Forms.Label();
			this.groupBoxMoreInfo.SuspendLayout();
			this.groupServerInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblServerName
			// 
			this.lblServerName.Location = new System.Drawing.Point(112, 32);
			this.lblServerName.Name = "lblServerName";
			this.lblServerName.Size = new System.Drawing.Size(504, 24);
			this.lblServerName.TabIndex = 0;
			this.lblServerName.Text = "ServerName";
			this.lblServerName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblServerName.Visible = false;
			// 
			// lblServerName_title
			// 
			this.lblServerName_title.Location = new System.Drawing.Point(8, 32);
			this.lblServerName_title.Name = "lblServerName_title";
			this.lblServerName_title.Size = new System.Drawing.Size(88, 23);
			this.lblServerName_title.TabIndex = 1;
			this.lblServerName_title.Text = "Server Name";
			this.lblServerName_title.Visible = false;
			// 
			// lblDetails_title
			// 
			this.lblDetails_title.Location = new System.Drawing.Point(16, 288);
			this.lblDetails_title.Name = "lblDetails_title";
			this.lblDetails_title.Size = new System.Drawing.Size(96, 23);
			this.lblDetails_title.TabIndex = 2;
			this.lblDetails_title.Text = "Details";
			this.lblDetails_title.Visible = false;
			// 
			// txtDetails
			// 
			this.txtDetails.Location = new System.Drawing.Point(120, 280);
			this.txtDetails.Multiline = true;
			this.txtDetails.Name = "txtDetails";
			this.txtDetails.Size = new System.Drawing.Size(520, 304);
			this.txtDetails.TabIndex = 3;
			this.txtDetails.Text = "";
			this.txtDetails.Visible = false;
			// 
			// lblTitle
			// 
			this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
			this.lblTitle.Location = new System.Drawing.Point(40, 24);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(600, 24);
			this.lblTitle.TabIndex = 5;
			this.lblTitle.Text = "lblTitle";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblTitle.Visible = false;
			// 
			// lblFooter
			// 
			this.lblFooter.Location = new System.Drawing.Point(128, 808);
			this.lblFooter.Name = "lblFooter";
			this.lblFooter.Size = new System.Drawing.Size(512, 23);
			this.lblFooter.TabIndex = 6;
			this.lblFooter.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblFooter.Visible = false;
			// 
			// lblFooter_title
			// 
			this.lblFooter_title.Location = new System.Drawing.Point(16, 808);
			this.lblFooter_title.Name = "lblFooter_title";
			this.lblFooter_title.Size = new System.Drawing.Size(96, 23);
			this.lblFooter_title.TabIndex = 7;
			this.lblFooter_title.Text = "footer";
			this.lblFooter_title.Visible = false;
			// 
			// lblDateTime_title
			// 
			this.lblDateTime_title.Location = new System.Drawing.Point(16, 768);
			this.lblDateTime_title.Name = "lblDateTime_title";
			this.lblDateTime_title.Size = new System.Drawing.Size(96, 23);
			this.lblDateTime_title.TabIndex = 9;
			this.lblDateTime_title.Text = "Date Time";
			this.lblDateTime_title.Visible = false;
			// 
			// lblDateTime
			// 
			this.lblDateTime.Location = new System.Drawing.Point(128, 768);
			this.lblDateTime.Name = "lblDateTime";
			this.lblDateTime.Size = new System.Drawing.Size(512, 23);
			this.lblDateTime.TabIndex = 8;
			this.lblDateTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblDateTime.Visible = false;
			// 
			// groupBoxMoreInfo
			// 
			this.groupBoxMoreInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.lblInfo2,
																						   this.lblInfo2_title,
																						   this.lblInfo1_title,
																						   this.lblInfo1});
			this.groupBoxMoreInfo.Location = new System.Drawing.Point(32, 64);
			this.groupBoxMoreInfo.Name = "groupBoxMoreInfo";
			this.groupBoxMoreInfo.Size = new System.Drawing.Size(608, 144);
			this.groupBoxMoreInfo.TabIndex = 10;
			this.groupBoxMoreInfo.TabStop = false;
			this.groupBoxMoreInfo.Text = "More Info";
			this.groupBoxMoreInfo.Visible = false;
			// 
			// lblInfo2
			// 
			this.lblInfo2.Location = new System.Drawing.Point(160, 88);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(424, 23);
			this.lblInfo2.TabIndex = 3;
			this.lblInfo2.Text = "label5";
			this.lblInfo2.Visible = false;
			// 
			// lblInfo2_title
			// 
			this.lblInfo2_title.Location = new System.Drawing.Point(16, 88);
			this.lblInfo2_title.Name = "lblInfo2_title";
			this.lblInfo2_title.Size = new System.Drawing.Size(104, 23);
			this.lblInfo2_title.TabIndex = 2;
			this.lblInfo2_title.Text = "label4";
			this.lblInfo2_title.Visible = false;
			// 
			// lblInfo1_title
			// 
			this.lblInfo1_title.Location = new System.Drawing.Point(16, 40);
			this.lblInfo1_title.Name = "lblInfo1_title";
			this.lblInfo1_title.Size = new System.Drawing.Size(112, 23);
			this.lblInfo1_title.TabIndex = 1;
			this.lblInfo1_title.Text = "label3";
			this.lblInfo1_title.Visible = false;
			// 
			// lblInfo1
			// 
			this.lblInfo1.Location = new System.Drawing.Point(160, 40);
			this.lblInfo1.Name = "lblInfo1";
			this.lblInfo1.Size = new System.Drawing.Size(424, 23);
			this.lblInfo1.TabIndex = 0;
			this.lblInfo1.Text = "label2";
			this.lblInfo1.Visible = false;
			// 
			// groupServerInfo
			// 
			this.groupServerInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.lblServerIP,
																						  this.lblServerIP_title,
																						  this.lblServerName,
																						  this.lblServerName_title});
			this.groupServerInfo.Location = new System.Drawing.Point(16, 600);
			this.groupServerInfo.Name = "groupServerInfo";
			this.groupServerInfo.Size = new System.Drawing.Size(656, 104);
			this.groupServerInfo.TabIndex = 11;
			this.groupServerInfo.TabStop = false;
			this.groupServerInfo.Text = "ServerInfo";
			this.groupServerInfo.Visible = false;
			// 
			// lblServerIP
			// 
			this.lblServerIP.Location = new System.Drawing.Point(112, 72);
			this.lblServerIP.Name = "lblServerIP";
			this.lblServerIP.Size = new System.Drawing.Size(504, 24);
			this.lblServerIP.TabIndex = 2;
			this.lblServerIP.Text = "lblServerIP";
			this.lblServerIP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblServerIP.Visible = false;
			// 
			// lblServerIP_title
			// 
			this.lblServerIP_title.Location = new System.Drawing.Point(8, 72);
			this.lblServerIP_title.Name = "lblServerIP_title";
			this.lblServerIP_title.Size = new System.Drawing.Size(88, 23);
			this.lblServerIP_title.TabIndex = 3;
			this.lblServerIP_title.Text = "Server IP";
			this.lblServerIP_title.Visible = false;
			// 
			// lblFileName
			// 
			this.lblFileName.Location = new System.Drawing.Point(128, 728);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(512, 24);
			this.lblFileName.TabIndex = 0;
			this.lblFileName.Text = "file Name";
			this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblFileName.Visible = false;
			// 
			// lblfileName_title
			// 
			this.lblfileName_title.Location = new System.Drawing.Point(16, 728);
			this.lblfileName_title.Name = "lblfileName_title";
			this.lblfileName_title.Size = new System.Drawing.Size(96, 23);
			this.lblfileName_title.TabIndex = 1;
			this.lblfileName_title.Text = "file Name";
			this.lblfileName_title.Visible = false;
			// 
			// Details
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(712, 888);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupServerInfo,
																		  this.groupBoxMoreInfo,
																		  this.lblDateTime_title,
																		  this.lblDateTime,
																		  this.lblFooter_title,
																		  this.lblFooter,
																		  this.lblTitle,
																		  this.txtDetails,
																		  this.lblDetails_title,
																		  this.lblFileName,
																		  this.lblfileName_title});
			this.Name = "Details";
			this.Load += new System.EventHandler(this.Details_Load);
			this.groupBoxMoreInfo.ResumeLayout(false);
			this.groupServerInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		public void Details_Load(object sender, System.EventArgs e) 
		{

		}
	}
}
