using System;
using CustomUIControls;

namespace winServiceAndWindowsInterface
{
	public partial class NotifyMe
	{
		/// <summary>
		/// Makes the popup; a click on its content and its end both come back to this object.
		/// </summary>
		private void MyInit()
		{
			taskbarNotifier=new TaskbarNotifier();
			taskbarNotifier.ContentClick+=new EventHandler(ContentClick);
			taskbarNotifier.PopupEnded+=new EventHandler(PopupFinalize);
		}
	}
}
