extern alias service;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using service::Server1WindowsSevice;

/// <summary>
/// S2, S3, S4: orders written into the send folder reach the branch stand-in, are retried while
/// it is down, and go to the fax folder when it stays down.
/// </summary>
public class OrderTests
{
	public static string Order(int id)
	{
		return "<receivedOrder><customerInfo>Ali, 12 Nile St</customerInfo><customerType>1</customerType><orderType>delivery</orderType>" +
			"<incomingDate>2026-12-13</incomingDate><incomingTime>14:00</incomingTime><orderInfo>2 pizzas</orderInfo><sqlOrderId>" + id +
			"</sqlOrderId><billNo>9" + id + "</billNo><branchIp>127.0.0.1:" + TestEnvironment.BranchPort + "</branchIp></receivedOrder>";
	}

	static void Send(int id)
	{
		Assert.NotNull(TestEnvironment.Service);
		File.WriteAllText(Path.Combine(TestEnvironment.Folder("XmlSend"), "order" + id + ".xml"), Order(id));
	}

	static int Received(int id)
	{
		return Regex.Matches(TestEnvironment.Read(Path.Combine(TestEnvironment.Root, "orders.log")), "iSqlOrderId=" + id + " ").Count;
	}

	[Fact]
	public void OrderReachesTheBranchOnce()
	{
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		try
		{
			Send(101);
			Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("Order 101 received, bill 9101")));
			System.Threading.Thread.Sleep(500);
			Assert.Equal(1, Received(101));
		}
		finally
		{
			branch.Stop();
		}
	}

	[Fact]
	public void RetrySendsOnceTheBranchIsBack()
	{
		Send(102);
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("XML NOT sent by retry order102.xmlretry number : 1")));
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		try
		{
			Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("XML sent by retry order102.xml")));
			Assert.Equal(1, Received(102));
			Assert.Contains("data:", TestEnvironment.Log("Sent.log"));
			Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder("SendFax"), "order102.xml")));
		}
		finally
		{
			branch.Stop();
		}
	}

	[Fact]
	public void OrderGoesToTheFaxFolderAfterThreeFailedRetries()
	{
		Send(103);
		Assert.True(TestEnvironment.WaitFor(() => File.Exists(Path.Combine(TestEnvironment.Folder("SendFax"), "order103.xml"))));
		Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder("XmlSend"), "order103.xml")));
		Assert.Contains("XML NOT sent by retry order103.xmlretry number : 3", TestEnvironment.Log("Detailed.log"));
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("Failed Faxing :order103.xmlFaxing System End!")));
		Assert.Contains("Start Faxing for File:order103.xml", TestEnvironment.Log("Debug.log"));
	}

	[Fact]
	public void StartUpPassSendsWhatWaitsInTheFaxFolder()
	{
		Server1WindowsService service = TestEnvironment.Service;
		File.WriteAllText(Path.Combine(TestEnvironment.Folder("SendFax"), "order104.xml"), Order(104));
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		try
		{
			typeof(Server1WindowsService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
			Assert.True(TestEnvironment.WaitFor(() => Received(104) == 1));
			Assert.True(File.Exists(Path.Combine(TestEnvironment.Folder("XmlSend"), "order104.xml")));
			Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder("SendFax"), "order104.xml")));
		}
		finally
		{
			// OnStop would abort the pass, which in this process would spoil later sends and logs:
			// the pass ends by itself (the tray tests stop the service with OnStop)
			TestEnvironment.WaitFor(() => !TestEnvironment.Private<System.Threading.Thread>(service, "m_thread").IsAlive, 30);
			branch.Stop();
		}
	}
}
