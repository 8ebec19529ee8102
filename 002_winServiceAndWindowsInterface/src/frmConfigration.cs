namespace winServiceAndWindowsInterface
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// The registered servers: lists them and adds and removes them in inf.ini.
	/// </summary>
	public class frmConfigration : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listServers;
		private System.Windows.Forms.Label lblURL;
		private System.Windows.Forms.TextBox txtURL;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmConfigration()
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
			this.listServers = new System.Windows.Forms.ListBox();
			this.lblURL = new System.Windows.Forms.Label();
			this.txtURL = new System.Windows.Forms.TextBox();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listServers
			// 
			this.listServers.Location = new System.Drawing.Point(16, 16);
			this.listServers.Name = "listServers";
			this.listServers.Size = new System.Drawing.Size(456, 199);
			this.listServers.TabIndex = 0;
			// 
			// lblURL
			// 
			this.lblURL.Location = new System.Drawing.Point(16, 232);
			this.lblURL.Name = "lblURL";
			this.lblURL.Size = new System.Drawing.Size(48, 23);
			this.lblURL.TabIndex = 1;
			this.lblURL.Text = "URL";
			// 
			// txtURL
			// 
			this.txtURL.Location = new System.Drawing.Point(72, 232);
			this.txtURL.Name = "txtURL";
			this.txtURL.Size = new System.Drawing.Size(400, 20);
			this.txtURL.TabIndex = 2;
			this.txtURL.Text = "";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(16, 264);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(48, 23);
			this.lblName.TabIndex = 3;
			this.lblName.Text = "Name";
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(72, 264);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(400, 20);
			this.txtName.TabIndex = 4;
			this.txtName.Text = "";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(312, 296);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 5;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(397, 296);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 6;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// frmConfigration
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(488, 333);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtURL);
			this.Controls.Add(this.lblURL);
			this.Controls.Add(this.listServers);
			this.Name = "frmConfigration";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuration";
			this.Load += new System.EventHandler(this.frmConfigration_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// One row per registered server, in the order of structConfig.registeredServersIPs.
		/// </summary>
		private void loadServers()
		{
			listServers.Items.Clear();
			for(int i=0;i<structConfig.registeredServersIPs.Count;i++)
				listServers.Items.Add("Server: "+structConfig.registeredServersNames[i]+" URL: "+structConfig.registeredServersIPs[i]);
		}

		private void frmConfigration_Load(object sender, System.EventArgs e)
		{
			loadServers();
		}

		/// <summary>
		/// A URL that is already registered is not added again.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(txtURL.Text!="")
				ServerStatusChecker.AddServerToIni(txtURL.Text,txtName.Text,-2);
			loadServers();
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			if(listServers.SelectedIndex>=0)
				ServerStatusChecker.RemoveServerFromIni((string)structConfig.registeredServersIPs[listServers.SelectedIndex]);
			loadServers();
		}

	}
}
