/*
 * Drives the tray program on its own UI thread through TestEnvironment.OnTray, reaching its
 * private static fields and click handlers by reflection. The tests read the context menu's
 * enabled items and the icon's colour, start and stop the service, switch the server checker,
 * count popups through StructDisplayInfo.LastID, and check the Notifications database. ExitLast
 * moves any test whose name starts with Exit after all the others, because Exit ends the message
 * loop the other tests need. TrayTests is split over two files that share these helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CustomUIControls;
using Notification;
using winServiceAndWindowsInterface;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

/// <summary>
/// Exit ends the tray program's message loop, so its test runs last.
/// </summary>
public class ExitLast : ITestCaseOrderer
{
	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
	{
		// OrderBy is stable and false sorts before true, so the other tests keep their order and
		// the Exit tests go last.
		return testCases.OrderBy(c => c.TestMethod.Method.Name.StartsWith("Exit"));
	}
}

/// <summary>
/// The tray program, started as its Main starts it: its icon and menu, the service control, the
/// checker, the file notifications and popups, Exit (the windows are in TrayWindowTests.cs).
/// </summary>
[TestCaseOrderer("ExitLast", "Tests")]
public partial class TrayTests
{
	static ContextMenu Menu
	{
		// serviceContext is a static of the tray type, so no instance is passed.
		get { return TestEnvironment.Private<ContextMenu>(TestEnvironment.Tray, "serviceContext"); }
	}

	static Color IconColour()
	{
		// The tests compare this pixel's channels: more red than green means stopped, and more
		// green than red means running.
		return TestEnvironment.Private<NotifyIcon>(TestEnvironment.Tray, "serviceIcon").Icon.ToBitmap().GetPixel(8, 8);
	}

	static void Click(string handler)
	{
		// The handlers are non-public statics that take a sender and EventArgs; the sender is
		// passed as null.
		TestEnvironment.Tray.GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });
	}

	static T Newest<T>(Func<T, bool> which) where T : Form
	{
		// LastOrDefault picks the most recently opened matching form, or null when none matches.
		return Application.OpenForms.OfType<T>().Where(which).LastOrDefault();
	}

	[Fact]
	public void StartShowsTheStoppedIconAndEnablesRunService()
	{
		TestEnvironment.OnTray(() =>
		{
			// Item 3 is enabled only while the service runs and item 4 only while it is stopped,
			// and at start the service is not running.
			Assert.Equal(9, Menu.MenuItems.Count);
			Assert.False(Menu.MenuItems[3].Enabled);
			Assert.True(Menu.MenuItems[4].Enabled);
			Assert.True(TestEnvironment.Private<NotifyIcon>(TestEnvironment.Tray, "serviceIcon").Visible);
			Assert.True(IconColour().R > IconColour().G);
			Assert.True(TestEnvironment.Private<Timer>(TestEnvironment.Tray, "CheckerTimer").Enabled);
		});
	}

	[Fact]
	public void RunAndStopServiceControlTheServiceAndSwapItemsAndIcon()
	{
		// The lock file exists while the service that the tray starts is running.
		string lockFile = TestEnvironment.Root + "/service/service.lock";
		// Starting the service raises one popup, so LastID should rise by one.
		int popups = StructDisplayInfo.LastID;
		// an order waiting for the start-up pass shows in the log when OnStart has run
		File.WriteAllText(TestEnvironment.Root + "/service/SendFax/order.xml", OrderTests.Order(201));
		TestEnvironment.OnTray(() => Click("RunService"));
		// The service starts in another process, so up to 30 seconds are allowed; both the
		// start-up pass's log line and the lock file must be present.
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Read(TestEnvironment.Root + "/service/Logs/Detailed.log").Contains("(Sending Fax StartUp:)") && File.Exists(lockFile), 30));
		TestEnvironment.OnTray(() =>
		{
			Assert.True(Menu.MenuItems[3].Enabled);
			Assert.False(Menu.MenuItems[4].Enabled);
			Assert.True(IconColour().G > IconColour().R);
			Assert.Equal(popups + 1, StructDisplayInfo.LastID);
			// StopService swaps the items and the icon back within the same UI call.
			Click("StopService");
			Assert.False(Menu.MenuItems[3].Enabled);
			Assert.True(Menu.MenuItems[4].Enabled);
			Assert.True(IconColour().R > IconColour().G);
		});
		// mono-service removes its lock file once OnStop has run
		Assert.True(TestEnvironment.WaitFor(() => !File.Exists(lockFile)));
	}

	[Fact]
	public void CheckerNotifiesWhenAServerChangesAndCanBeTurnedOff()
	{
		TestEnvironment.OnTray(() =>
		{
			// With the timer off, GetServersStatus(true) is called by hand, so the test controls
			// each check.
			Click("CheckerOFF");
			Assert.False(TestEnvironment.Private<Timer>(TestEnvironment.Tray, "CheckerTimer").Enabled);
			Assert.True(Menu.MenuItems[5].Enabled);
			Assert.False(Menu.MenuItems[6].Enabled);
			// The first call settles the stored statuses, and a second call with nothing changed
			// must raise no popup.
			ServerStatusChecker.GetServersStatus(true);
			int popups = StructDisplayInfo.LastID;
			ServerStatusChecker.GetServersStatus(true);
			Assert.Equal(popups, StructDisplayInfo.LastID);

			// A branch coming up changes its status and raises one Connected popup, and stopping
			// it raises one Disconnected popup.
			Stubs.BranchServer branch = TestEnvironment.StartBranch();
			ServerStatusChecker.GetServersStatus(true);
			Assert.Equal(popups + 1, StructDisplayInfo.LastID);
			Assert.NotNull(Newest<TaskbarNotifier>(f => f.Text == "Connected"));
			branch.Stop();
			ServerStatusChecker.GetServersStatus(true);
			Assert.Equal(popups + 2, StructDisplayInfo.LastID);
			Assert.NotNull(Newest<TaskbarNotifier>(f => f.Text == "Disconnected"));

			// the threaded check sets every server, the last one too
			for (int i = 0; i < ServerStatusChecker.serversList.Count; i++)
			{
				StructServer server = (StructServer)ServerStatusChecker.serversList[i];
				// Setting every status to -2 means the wait below passes only once
				// threadedStatuschecker has written 0 into each entry, the last one included; the
				// changed copy is put back into the list.
				server.status = -2;
				ServerStatusChecker.serversList[i] = server;
			}
			ServerStatusChecker.threadedStatuschecker();
			Assert.True(TestEnvironment.WaitFor(() => ServerStatusChecker.serversList.Cast<StructServer>().All(s => s.status == 0)));

			Click("CheckerON");
			Assert.True(TestEnvironment.Private<Timer>(TestEnvironment.Tray, "CheckerTimer").Enabled);
			Assert.False(Menu.MenuItems[5].Enabled);
		});
	}

	[Fact]
	public void FileInPrifePathRaisesAPopupWhoseClickOpensDetailsStoredOnce()
	{
		string file = TestEnvironment.Root + "/tray/Prife/note.txt";
		// The empty call makes sure the tray program has started before the file is written into
		// Prife.
		TestEnvironment.OnTray(() => { });
		File.WriteAllText(file, "hello from the branch");
		TaskbarNotifier popup = null;
		Assert.True(TestEnvironment.WaitFor(() =>
		{
			// Forms are read only on the UI thread, so each poll looks through OnTray.
			TestEnvironment.OnTray(() => popup = Newest<TaskbarNotifier>(f => f.Text == "File Recived" && f.Visible));
			return popup != null;
		}));
		TestEnvironment.OnTray(() =>
		{
			// OnMouseUp is invoked directly with a left click at (20, 60) on the popup, which must
			// hide it and open Details.
			typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(popup, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 60, 0) });
			Assert.False(popup.Visible);
			Details details = Newest<Details>(f => f.Visible && f.Controls.OfType<TextBox>().Any(t => t.Visible && t.Text == "hello from the branch"));
			// the window's fields are the controls it shows
			Assert.Equal("hello from the branch", details.txtDetails.Text);
			Assert.Single(details.Controls.OfType<TextBox>());
		});
		// After a pause for the database writes, the file must have exactly one notification row,
		// and that row is marked Seen.
		System.Threading.Thread.Sleep(500);
		Assert.Equal("1", TestEnvironment.Sql(TestEnvironment.Notifications, "select count(*) from tblNotification where fileName = '" + file + "' and Seen = 1").ToString());
		Assert.Equal("1", TestEnvironment.Sql(TestEnvironment.Notifications, "select count(*) from tblNotification where fileName = '" + file + "'").ToString());
	}

	[Fact]
	public void PopupTakesTheNextIdAndTheSkinAndSoundOfItsType()
	{
		TestEnvironment.OnTray(() =>
		{
			StructDisplayInfo info = new StructDisplayInfo();
			info.initilize();
			// The Error type selects the ErrorSound.wav sound and the ErrorSkin.bmp skin.
			info.TypeInt = (int)StructDisplayInfo.Typeenum.Error;
			info.popupTitle = "Error popup";
			int id = StructDisplayInfo.LastID;
			// Constructing NotifyMe takes the next id and writes it as LastID into
			// MonitorConfigrations.ini.
			NotifyMe popup = new NotifyMe(info);
			Assert.Equal(id + 1, StructDisplayInfo.LastID);
			Assert.Equal((id + 1).ToString(), IniStructure.ReadIni(structConfig.MonitorConfigrationsFile).GetValue("Interface", "LastID"));
			Assert.EndsWith("\\ErrorSound.wav", popup.NotifySound);
			Bitmap skin = (Bitmap)Newest<TaskbarNotifier>(f => f.Text == "Error popup").BackgroundImage;
			// The skin is compared at a single pixel against the bitmap loaded from skinPath.
			Assert.Equal(new Bitmap(Path.Combine(structConfig.skinPath, "ErrorSkin.bmp")).GetPixel(5, 5), skin.GetPixel(5, 5));
		});
	}

	[Fact]
	public void ExitRemovesTheIconAndEndsTheProgram()
	{
		NotifyIcon icon = null;
		TestEnvironment.OnTray(() =>
		{
			// The icon is fetched before Exit, because the program's state is gone afterwards.
			icon = TestEnvironment.Private<NotifyIcon>(TestEnvironment.Tray, "serviceIcon");
			Click("Exit");
		});
		Assert.False(icon.Visible);
		// Exit hides the icon first, and the tray thread then finishes as its message loop ends.
		Assert.True(TestEnvironment.WaitFor(() => !TestEnvironment.TrayRunning));
	}
}
