/*
 * Shows one taskbar popup for a StructDisplayInfo. The constructor chooses a skin and sound by
 * type, stamps the info with the next ID from the shared counter, saves the counter through
 * utilities, shows the popup with the timings from structConfig and plays the sound. A click on
 * the content opens the full form when ShowForm is set. The event is stored in the database at
 * most once, either on that click or when the popup is finalized.
 */
using CustomUIControls;
using System;
using System.Drawing;
using System.Windows.Forms;
using dll_delete;


namespace winServiceAndWindowsInterface
{
	/// <summary>
	/// Shows a skinned taskbar popup for a notification.
	/// </summary>
	public partial class NotifyMe
	{
		private TaskbarNotifier taskbarNotifier;
		private StructDisplayInfo myDisplayInfo;
		public string NotifySound;
		private bool AddedToDatabase;

		public NotifyMe(StructDisplayInfo inInfo)
		{
			// SetSkin calls methods on taskbarNotifier, so it must hold an instance before that
			// call.
			MyInit();
			SetSkin(inInfo);
			myDisplayInfo=inInfo;
			// StructDisplayInfo is a struct, so only this copy gets the ID; the caller's value is
			// unchanged. For example, LastID 7 gives this popup 7 and saves 8.
			myDisplayInfo.ID=StructDisplayInfo.LastID;
			StructDisplayInfo.LastID++;
			utilities.SetLastNotifyID(StructDisplayInfo.LastID);
			taskbarNotifier.Show(myDisplayInfo.popupTitle,myDisplayInfo.popupPrifeInfo,structConfig.TimeToShow,structConfig.TimeToStay,structConfig.TimeToHide );
			Sound.PlayWaveFile(NotifySound);
		}
		
		private void ContentClick(object sender, System.EventArgs e)
		{
			if(myDisplayInfo.ShowForm)
			{
				// Seen is set on this copy before it is passed on, so the opened form receives
				// true.
				myDisplayInfo.Seen=true;
				utilities.showNotifyForm(myDisplayInfo);
				taskbarNotifier.Hide();
			}

			// AddedToDatabase guards this, so repeated clicks or a later finalize do not write the
			// event twice.
			if(!AddedToDatabase)
			{
				if(myDisplayInfo.AddtoDatabase)
					utilities.AddEventToDatabase(myDisplayInfo);
				AddedToDatabase=true;
			}
		}

		public void SetSkin(StructDisplayInfo inInfo)
		{
			switch(inInfo.TypeInt)
			{
				case (int)StructDisplayInfo.Typeenum.Notify  :
					taskbarNotifier.SetBackgroundBitmap(structConfig.skinPath+@"\Skin.bmp",Color.FromArgb(255,0,255));
					NotifySound=structConfig.skinPath+@"\Sound.wav";
					break;
				case (int)StructDisplayInfo.Typeenum.Alart  :
					taskbarNotifier.SetBackgroundBitmap(structConfig.skinPath+@"\AlartSkin.bmp",Color.FromArgb(255,0,255));
					NotifySound=structConfig.skinPath+@"\AlartSound.wav";
					break;
				case (int)StructDisplayInfo.Typeenum.Error  :
					taskbarNotifier.SetBackgroundBitmap(structConfig.skinPath+@"\ErrorSkin.bmp",Color.FromArgb(255,0,255));
					NotifySound=structConfig.skinPath+@"\ErrorSound.wav";					
					break;
				// TypeInt 0, the default of a new struct, and any value outside the enum get the
				// Notify skin and sound.
				default :					
					taskbarNotifier.SetBackgroundBitmap(structConfig.skinPath+@"\Skin.bmp",Color.FromArgb(255,0,255));
					NotifySound=structConfig.skinPath+@"\Sound.wav";
					break;
			}
		}

		private void PopupFinalize(object sender, System.EventArgs e)
		{
			if(!AddedToDatabase)
			{
				if(myDisplayInfo.AddtoDatabase)
					utilities.AddEventToDatabase(myDisplayInfo);
				AddedToDatabase=true;
			}
		}
	}
}
