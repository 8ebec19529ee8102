/*
 * Shows the fax, sent-items and debug log files in three tabbed multiline text boxes and lets the
 * user clear each one. loadLogFiles reads all three files through utilities, using paths from
 * structConfig. It runs on Load and on every Activated event, so the text refreshes each time the
 * window regains focus. Each Clear button wipes one file through utilities, then blanks only its
 * own text box.
 */
namespace winServiceAndWindowsInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	/// <summary>
	/// Summary description for frmLogFiles.
	/// </summary>
	public class frmLogFiles : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each tab holds one multiline text box and one Clear button, and all three tabs share the
		/// same layout.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabFax;
		private System.Windows.Forms.TabPage tabSentItems;
		private System.Windows.Forms.TabPage tabDebug;
		private System.Windows.Forms.TextBox txtSent;
		private System.Windows.Forms.TextBox txtDebug;
		private System.Windows.Forms.TextBox txtFax;
		private System.Windows.Forms.Button btnClearSent;
		private System.Windows.Forms.Button btnClearFaxLog;
		private System.Windows.Forms.Button btnClearDebug;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLogFiles()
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabFax = new System.Windows.Forms.TabPage();
			this.btnClearFaxLog = new System.Windows.Forms.Button();
			this.txtFax = new System.Windows.Forms.TextBox();
			this.tabSentItems = new System.Windows.Forms.TabPage();
			this.btnClearSent = new System.Windows.Forms.Button();
			this.txtSent = new System.Windows.Forms.TextBox();
			this.tabDebug = new System.Windows.Forms.TabPage();
			this.btnClearDebug = new System.Windows.Forms.Button();
			this.txtDebug = new System.Windows.Forms.TextBox();
			this.tabControl1.SuspendLayout();
			this.tabFax.SuspendLayout();
			this.tabSentItems.SuspendLayout();
			this.tabDebug.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabFax);
			this.tabControl1.Controls.Add(this.tabSentItems);
			this.tabControl1.Controls.Add(this.tabDebug);
			this.tabControl1.Location = new System.Drawing.Point(16, 16);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(424, 408);
			this.tabControl1.TabIndex = 3;
			// 
			// tabFax
			// 
			this.tabFax.Controls.Add(this.btnClearFaxLog);
			this.tabFax.Controls.Add(this.txtFax);
			this.tabFax.Location = new System.Drawing.Point(4, 22);
			this.tabFax.Name = "tabFax";
			this.tabFax.Size = new System.Drawing.Size(416, 382);
			this.tabFax.TabIndex = 0;
			this.tabFax.Text = "Fax Log";
			// 
			// btnClearFaxLog
			// 
			this.btnClearFaxLog.Location = new System.Drawing.Point(176, 360);
			this.btnClearFaxLog.Name = "btnClearFaxLog";
			this.btnClearFaxLog.TabIndex = 3;
			this.btnClearFaxLog.Text = "Clear";
			this.btnClearFaxLog.Click += new System.EventHandler(this.btnClearFaxLog_Click);
			// 
			// txtFax
			// 
			this.txtFax.Location = new System.Drawing.Point(12, 27);
			this.txtFax.Multiline = true;
			this.txtFax.Name = "txtFax";
			this.txtFax.Size = new System.Drawing.Size(392, 328);
			this.txtFax.TabIndex = 2;
			this.txtFax.Text = "";
			// 
			// tabSentItems
			// 
			this.tabSentItems.Controls.Add(this.btnClearSent);
			this.tabSentItems.Controls.Add(this.txtSent);
			this.tabSentItems.Location = new System.Drawing.Point(4, 22);
			this.tabSentItems.Name = "tabSentItems";
			this.tabSentItems.Size = new System.Drawing.Size(416, 382);
			this.tabSentItems.TabIndex = 1;
			this.tabSentItems.Text = "Sent Items";
			// 
			// btnClearSent
			// 
			this.btnClearSent.Location = new System.Drawing.Point(176, 360);
			this.btnClearSent.Name = "btnClearSent";
			this.btnClearSent.TabIndex = 2;
			this.btnClearSent.Text = "Clear";
			this.btnClearSent.Click += new System.EventHandler(this.btnClearSent_Click);
			// 
			// txtSent
			// 
			this.txtSent.Location = new System.Drawing.Point(12, 27);
			this.txtSent.Multiline = true;
			this.txtSent.Name = "txtSent";
			this.txtSent.Size = new System.Drawing.Size(392, 328);
			this.txtSent.TabIndex = 1;
			this.txtSent.Text = "";
			// 
			// tabDebug
			// 
			this.tabDebug.Controls.Add(this.btnClearDebug);
			this.tabDebug.Controls.Add(this.txtDebug);
			this.tabDebug.Location = new System.Drawing.Point(4, 22);
			this.tabDebug.Name = "tabDebug";
			this.tabDebug.Size = new System.Drawing.Size(416, 382);
			this.tabDebug.TabIndex = 2;
			this.tabDebug.Text = "Debug";
			// 
			// btnClearDebug
			// 
			this.btnClearDebug.Location = new System.Drawing.Point(176, 360);
			this.btnClearDebug.Name = "btnClearDebug";
			this.btnClearDebug.TabIndex = 2;
			this.btnClearDebug.Text = "Clear";
			this.btnClearDebug.Click += new System.EventHandler(this.btnClearDebug_Click);
			// 
			// txtDebug
			// 
			this.txtDebug.Location = new System.Drawing.Point(12, 27);
			this.txtDebug.Multiline = true;
			this.txtDebug.Name = "txtDebug";
			this.txtDebug.Size = new System.Drawing.Size(392, 328);
			this.txtDebug.TabIndex = 1;
			this.txtDebug.Text = "";
			// 
			// frmLogFiles
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 477);
			this.Controls.Add(this.tabControl1);
			this.Name = "frmLogFiles";
			this.Text = "frmLogFiles";
			this.Load += new System.EventHandler(this.frmLogFiles_Load);
			this.Activated += new System.EventHandler(this.frmLogFiles_Activated);
			this.tabControl1.ResumeLayout(false);
			this.tabFax.ResumeLayout(false);
			this.tabSentItems.ResumeLayout(false);
			this.tabDebug.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Overwrites all three boxes, so anything typed into them is lost at the next activation.
		/// </summary>
		private void loadLogFiles()
		{

			try
			{
				// Each file is read on its own, in the order fax, debug, sent; one that can't be
				// read shows empty, and the others are still read.
				txtFax.Text = utilities.GetFileContent(structConfig.FaxLogFile);
				txtDebug.Text = utilities.GetFileContent(structConfig.DebugFile);
				txtSent.Text = utilities.GetFileContent(structConfig.SentFilesLogFile);

			}
			catch(Exception ex)
			{
				// The failure is written to the program's log, tagged with this method's name and
				// the current time, and no message is shown to the user.
				utilities.addtoLog("(LoadLogFiles)" + System.DateTime.Now.ToString() + ex.Message);
			}
	

		}

		private void frmLogFiles_Load(object sender, System.EventArgs e)
		{
			loadLogFiles();
		}

		private void frmLogFiles_Activated(object sender, System.EventArgs e)
		{
			loadLogFiles();
		}

		private void btnClearSent_Click(object sender, System.EventArgs e)
		{
			utilities.clearLogFile(structConfig.SentFilesLogFile);
			// The box is blanked here because clicking a button on this form does not raise
			// Activated, so no reload would follow.
			txtSent.Text = "";
		}

		private void btnClearFaxLog_Click(object sender, System.EventArgs e)
		{
			utilities.clearLogFile(structConfig.FaxLogFile);
			txtFax.Text = "";
		}

		private void btnClearDebug_Click(object sender, System.EventArgs e)
		{
			utilities.clearLogFile(structConfig.DebugFile);
			txtDebug.Text = "";
		}

	}
}
