/*
 * Opens the windows of the tray menu on the tray's UI thread and works them through their private
 * controls: buttons are clicked with PerformClick and list boxes are read as strings. Monitor
 * lists the registered servers with their status and refreshes on its own, Configuration adds and
 * removes servers in the tray's inf.ini, the log window shows and clears log files, and the
 * notifications window opens a stored entry in a Details form.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Notification;
using winServiceAndWindowsInterface;
using Xunit;

/// <summary>
/// The windows of the tray menu: Monitor, Configuration, View Log Files and
/// ShowAllNotifications.
/// </summary>
public partial class TrayTests
{
	static void Press(Form form, string button)
	{
		// PerformClick does nothing on a button that cannot be selected, so each form is shown
		// before its buttons are pressed.
		TestEnvironment.Private<Button>(form, button).PerformClick();
	}

	static string[] Items(Form form, string list)
	{
		return TestEnvironment.Private<ListBox>(form, list).Items.Cast<object>().Select(i => i.ToString()).ToArray();
	}

	[Fact]
	public void MonitorShowsEachServerAndRefreshes()
	{
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		Form monitor = null;
		try
		{
			TestEnvironment.OnTray(() =>
			{
				monitor = new winServiceAndWindowsInterface.Monitor();
				monitor.Show();
				Press(monitor, "btn_refreshNow");
				// The tray's inf.ini lists BranchUrl as Branch 1 and DownUrl as Branch 2, and the
				// status text follows the URL with no space.
				Assert.Contains("Server: Branch 1 URL: " + TestEnvironment.BranchUrl + "status : Connected", Items(monitor, "listServers"));
				Assert.Contains("Server: Branch 2 URL: " + TestEnvironment.DownUrl + "status : DisConnected!", Items(monitor, "listServers"));
			});
			branch.Stop();
			// Once the branch stops, the list must change on its own, with no further press,
			// within the default 10 seconds.
			Assert.True(TestEnvironment.WaitFor(() =>
			{
				bool refreshed = false;
				TestEnvironment.OnTray(() => refreshed = Items(monitor, "listServers").Contains("Server: Branch 1 URL: " + TestEnvironment.BranchUrl + "status : DisConnected!"));
				return refreshed;
			}));
			TestEnvironment.OnTray(() => Assert.True(TestEnvironment.Private<ProgressBar>(monitor, "progress").Value > 0));
		}
		finally
		{
			// Stopping here again covers an assert that fails before the stop above.
			branch.Stop();
			TestEnvironment.OnTray(() => monitor.Close());
		}
	}

	static string[] RegisteredInIni(int section)
	{
		IniStructure ini = IniStructure.ReadIni(structConfig.ConfigrationsFile);
		// Counting from Paths as 0, section 3 is RegisteredServers and section 4 is
		// RegisteredServersNames, and values are read by position in file order.
		return Enumerable.Range(0, ini.GetKeys(section == 3 ? "RegisteredServers" : "RegisteredServersNames").Length).Select(i => ini.GetValue(section, i)).ToArray();
	}

	[Fact]
	public void ConfigurationAddsAndRemovesServersInTheIniFile()
	{
		const string third = "http://127.0.0.1:18083/WebService1/Service1.asmx";
		TestEnvironment.OnTray(() =>
		{
			frmConfigration form = new frmConfigration();
			form.Show();
			TestEnvironment.Private<TextBox>(form, "txtURL").Text = third;
			TestEnvironment.Private<TextBox>(form, "txtName").Text = "Branch 3";
			Press(form, "btnAdd");
			Assert.Equal(new[] { TestEnvironment.BranchUrl, TestEnvironment.DownUrl, third }, RegisteredInIni(3));
			Assert.Equal(3, Items(form, "listServers").Length);

			// A URL that is already registered is refused, and the file is left as it was.
			Assert.False(ServerStatusChecker.AddServerToIni(third, "again", -2));
			Assert.Equal(3, RegisteredInIni(3).Length);

			TestEnvironment.Private<ListBox>(form, "listServers").SelectedIndex = 0;
			// Removing the first entry drops both its URL and its name, and the remaining entries
			// keep their order.
			Press(form, "btnRemove");
			Assert.Equal(new[] { TestEnvironment.DownUrl, third }, RegisteredInIni(3));
			Assert.Equal(new[] { "Branch 2", "Branch 3" }, RegisteredInIni(4));

			// the count of servers names a key that is taken now
			Assert.True(ServerStatusChecker.AddServerToIni(TestEnvironment.BranchUrl, "Branch 1", -2));
			// The keys left are IP2 and IP3, so the count plus one gives IP3; the new server must
			// still be appended as its own entry.
			Assert.Equal(new[] { TestEnvironment.DownUrl, third, TestEnvironment.BranchUrl }, RegisteredInIni(3));
			Assert.Equal(new[] { "Branch 2", "Branch 3", "Branch 1" }, RegisteredInIni(4));

			// Removing from the middle keeps the order of the rest, for URLs and names alike.
			ServerStatusChecker.RemoveServerFromIni(third);
			Assert.Equal(new[] { TestEnvironment.DownUrl, TestEnvironment.BranchUrl }, RegisteredInIni(3));
			Assert.Equal(new[] { "Branch 2", "Branch 1" }, RegisteredInIni(4));
			form.Close();
		});
	}

	[Fact]
	public void LogFilesShowEachLogAndClearEmptiesIt()
	{
		// The log files are set before the window is made, and Fax.log keeps the empty content
		// that WriteInf gave it.
		File.WriteAllText(structConfig.SentFilesLogFile, "data:sent order");
		File.WriteAllText(structConfig.DebugFile, "Server is now Disconnected");
		TestEnvironment.OnTray(() =>
		{
			frmLogFiles form = new frmLogFiles();
			form.Show();
			Assert.Equal("", TestEnvironment.Private<TextBox>(form, "txtFax").Text);
			Assert.Equal("data:sent order", TestEnvironment.Private<TextBox>(form, "txtSent").Text);
			Assert.Equal("Server is now Disconnected", TestEnvironment.Private<TextBox>(form, "txtDebug").Text);
			// btnClearDebug is on the tab at index 2, which is selected first so the button can be
			// pressed.
			TestEnvironment.Private<TabControl>(form, "tabControl1").SelectedIndex = 2;
			Press(form, "btnClearDebug");
			Assert.Equal("", TestEnvironment.Private<TextBox>(form, "txtDebug").Text);
			form.Close();
		});
		// Clearing empties the file itself and leaves the other logs untouched.
		Assert.Equal("", File.ReadAllText(structConfig.DebugFile));
		Assert.Equal("data:sent order", File.ReadAllText(structConfig.SentFilesLogFile));
	}

	[Fact]
	public void ShowAllNotificationsOpensAStoredOne()
	{
		TestEnvironment.OnTray(() =>
		{
			StructDisplayInfo info = new StructDisplayInfo();
			info.initilize();
			info.ID = 900;
			info.frmText = "Stored";
			info.details = "stored details";
			info.ShowForm = true;
			// The row is stored with the working connection, and the same call must return false
			// when the connection string names port 1 rather than the 1433 the SQL server uses.
			Assert.True(utilities.AddEventToDatabase(info));
			string stored = structConfig.interfacedbConnectionString;
			structConfig.interfacedbConnectionString = "data source=127.0.0.1,1;initial catalog=Server1Notifications;user id=sa";
			Assert.False(utilities.AddEventToDatabase(info));
			// The connection string is restored so later tests reach the database.
			structConfig.interfacedbConnectionString = stored;

			frmShowEvents form = new frmShowEvents();
			form.Show();
			ListBox list = TestEnvironment.Private<ListBox>(form, "listEvents");
			// Each entry starts with its ID and a space, so entry 900 is found by that prefix.
			list.SelectedIndex = Items(form, "listEvents").ToList().FindIndex(i => i.StartsWith("900 "));
			Press(form, "btnShow");
			Assert.NotNull(Application.OpenForms.OfType<Details>().LastOrDefault(f => f.Text == "Stored" && f.Controls.OfType<TextBox>().Any(t => t.Visible && t.Text == "stored details")));
			form.Close();
		});
	}
}
