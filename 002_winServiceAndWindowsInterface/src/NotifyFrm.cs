/*
 * A hidden host form that is borderless, zero-sized, minimized and kept out of the taskbar, and
 * shows a NotifyMe popup from its stored display info each time it is activated. Call
 * fillDisplayInfo before activation; otherwise the popup uses the empty info set in the
 * constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace winServiceAndWindowsInterface
{
	/// <summary>
	/// Summary description for NotifyForm.
	/// </summary>
	public class NotifyFrm:Form
	{
		private StructDisplayInfo myDisplayInfo;
		private System.ComponentModel.Container components = null;

		public NotifyFrm()
		{
			myDisplayInfo=new StructDisplayInfo();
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
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(0, 0);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MinimizeBox = false;
			this.Name = "NotifyFrm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Activated += new System.EventHandler(this.NotifyFrm_Activated);
		}

		public void fillDisplayInfo(StructDisplayInfo inInfo)
		{
			myDisplayInfo=inInfo;	
		}

		private void NotifyFrm_Activated(object sender, System.EventArgs e)
		{
			new NotifyMe(myDisplayInfo);
		}

	}
}
