/*
 * Carries the text and flags for a popup and its detail form. As a struct it is copied on
 * assignment, so each NotifyMe works on its own copy. The static LastID is the single counter that
 * every instance shares.
 */
using System.Windows.Forms;


namespace winServiceAndWindowsInterface
{
	/// <summary>
	/// Summary description for StructDisplayInfo.
	/// </summary>
	public struct StructDisplayInfo
	{
		/// <summary>
		/// Holds the next ID to hand out. NotifyMe reads it, increments it and saves it through
		/// utilities.
		/// </summary>
		public static int LastID;
		public int ID;
		public string popupPrifeInfo;
		public string popupTitle;
		public int TypeInt;
		public enum Typeenum
		{
			Notify=1,
			Alart,
			Error
		}
		public int NotifySourceInt;
		public enum NotifySourceEnum
		{
			Connection,
			Fax,
			WebService,
			UnSpacified
		}
		/// <summary>
		/// Where a notification comes from, numbered from 1 like Typeenum: a received file is 3.
		/// </summary>
		public enum SourceEnum
		{
			ManualNotify=1,
			SQLMon,
			FileMon,
			ServerMon
		}
		public bool Seen;
		public bool ShowForm;
		public bool AddtoDatabase;
		public string Maintitle;
		public string frmText;
		public string fileName;
		public string details;
		public string lblDetails;
		public string lblInfo1_title;
		public string Info1;
		public string lblInfo2_title;
		public string Info2;
		public string ServerName;
		public string ServerIP;
		public string lbldateTime;
		public string DateTimeOfEvent;
		public string lblFooter_title;
		public string Footer;

		/// <summary>
		/// Sets the type to Notify, the source to UnSpacified and every detail string to empty,
		/// where a new struct would hold null. ID, popupTitle, popupPrifeInfo, ShowForm and
		/// AddtoDatabase are left unchanged.
		/// </summary>
		public void initilize()
		{
			this.TypeInt=(int)StructDisplayInfo.Typeenum.Notify;
			this.NotifySourceInt=(int)StructDisplayInfo.NotifySourceEnum.UnSpacified;
			this.Seen=false;

			this.Maintitle="";
			this.frmText="";
			this.fileName="";
			this.details="";
			this.lblDetails="";
			this.lblInfo1_title="";
			this.Info1="";
			this.lblInfo2_title="";
			this.Info2="";
			this.ServerName="";
			this.ServerIP="";
			this.lbldateTime="";
			this.DateTimeOfEvent="";
			this.lblFooter_title="";
			this.Footer="";
		}

	}
}
