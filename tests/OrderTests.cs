/*
 * Drives the service's send path end to end. Order XML written into XmlSend is picked up by the
 * service, posted to a BranchServer on BranchPort that records each order in orders.log, and
 * checked through that log, the service's logs and the folders. With no branch listening, an order
 * is retried up to the three times set in inf.ini and then moved to SendFax, and a malformed order
 * ends there too. The start-up pass is run by invoking the service's non-public OnStart. Every
 * send first makes sure TestEnvironment.Service has been built.
 */
extern alias service;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using service::Server1WindowsSevice;

/// <summary>
/// Orders written into the send folder reach the branch stand-in, are retried while
/// it is down, and go to the fax folder when it stays down.
/// </summary>
public class OrderTests
{
	/// <summary>
	/// sqlOrderId is id and billNo is 9 followed by id, so 101 gives bill 9101, as the first test
	/// looks for in the log; branchIp points at BranchPort on the loopback address.
	/// </summary>
	public static string Order(int id)
	{
		return "<receivedOrder><customerInfo>Ali, 12 Nile St</customerInfo><customerType>1</customerType><orderType>delivery</orderType>" +
			"<incomingDate>2026-12-13</incomingDate><incomingTime>14:00</incomingTime><orderInfo>2 pizzas</orderInfo><sqlOrderId>" + id +
			"</sqlOrderId><billNo>9" + id + "</billNo><branchIp>127.0.0.1:" + TestEnvironment.BranchPort + "</branchIp></receivedOrder>";
	}

	static void Send(int id)
	{
		// Reading Service builds the service on first use, before the file it must pick up is
		// written.
		Assert.NotNull(TestEnvironment.Service);
		File.WriteAllText(Path.Combine(TestEnvironment.Folder("XmlSend"), "order" + id + ".xml"), Order(id));
	}

	/// <summary>
	/// Written in three parts, as a slow writer does: each raises the send watcher.
	/// </summary>
	static void SendInParts(int id)
	{
		Assert.NotNull(TestEnvironment.Service);
		string order = Order(id);
		// Each part is a whole third and the last part takes the remainder, so a length of 10
		// splits into 3, 3 and 4.
		int third = order.Length / 3;
		// Sharing ReadWrite and Delete lets the service read and remove the file while this writer
		// still holds it open.
		using (FileStream file = new FileStream(Path.Combine(TestEnvironment.Folder("XmlSend"), "order" + id + ".xml"), FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete))
			for (int part = 0; part < 3; part++)
			{
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(order.Substring(part * third, part == 2 ? order.Length - 2 * third : third));
				file.Write(bytes, 0, bytes.Length);
				file.Flush();
				// The pause between flushes lets each part raise its own change event.
				System.Threading.Thread.Sleep(300);
			}
	}

	static int Received(int id)
	{
		// The trailing space in the pattern keeps id 10 from also matching entries for 101.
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
			// The extra wait leaves time for a duplicate delivery to appear before the count is
			// taken.
			System.Threading.Thread.Sleep(500);
			Assert.Equal(1, Received(101));
			// a sent order leaves the folder, so no start sends it again
			Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder("XmlSend"), "order101.xml")));

			SendInParts(109);
			// Each of the three parts raises the watcher, yet after a longer wait the order must
			// still have been delivered once.
			Assert.True(TestEnvironment.WaitFor(() => Received(109) > 0));
			System.Threading.Thread.Sleep(1000);
			Assert.Equal(1, Received(109));
		}
		finally
		{
			branch.Stop();
		}
	}

	[Fact]
	public void RetrySendsOnceTheBranchIsBack()
	{
		// No branch is running yet, so the first retry fails and is logged before the branch
		// starts.
		Send(102);
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("XML NOT sent by retry order102.xmlretry number : 1")));
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		try
		{
			Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("XML sent by retry order102.xml")));
			Assert.Equal(1, Received(102));
			// The delivered order leaves a data: entry in Sent.log.
			Assert.Contains("data:", TestEnvironment.Log("Sent.log"));
			// A successful retry keeps the order out of SendFax.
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
		string faxed106 = Path.Combine(TestEnvironment.Folder("SendFax"), "order106.xml");
		// A file already named order106.xml in SendFax is in place before order 106 is sent.
		File.WriteAllText(faxed106, "an earlier order 106");
		Send(103);
		Send(105);
		Send(106);
		// With no branch, 103 uses up its retries and is moved out of XmlSend, not copied.
		Assert.True(TestEnvironment.WaitFor(() => File.Exists(Path.Combine(TestEnvironment.Folder("SendFax"), "order103.xml"))));
		Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder("XmlSend"), "order103.xml")));
		Assert.Contains("XML NOT sent by retry order103.xmlretry number : 3", TestEnvironment.Log("Detailed.log"));
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("Failed Faxing :order103.xmlFaxing System End!")));
		Assert.Contains("Start Faxing for File:order103.xml", TestEnvironment.Log("Debug.log"));
		// faxed in the same tick, each on its own timer
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("Failed Faxing :order105.xmlFaxing System End!")));
		// The count must be exactly two, so a fax attempt for 105 that runs an extra time or is
		// dropped fails the test.
		Assert.Equal(2, Regex.Matches(TestEnvironment.Log("Detailed.log"), "Failed Faxing :order105.xmlTimer =").Count);

		// order 106 can't take the fax folder's place: it stays in the retry list
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("XML sent To FAX System order106.xml")));
		// The earlier content is unchanged, so 106 did not overwrite it.
		Assert.Equal("an earlier order 106", File.ReadAllText(faxed106));
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		try
		{
			// Once the branch is up, 106 must arrive from the retry list exactly once.
			Assert.True(TestEnvironment.WaitFor(() => Received(106) == 1));
		}
		finally
		{
			branch.Stop();
			// The placed file is removed so it cannot affect later tests.
			File.Delete(faxed106);
		}
	}

	[Fact]
	public void MalformedOrderIsGivenUpAndGoesToTheFaxFolder()
	{
		Assert.NotNull(TestEnvironment.Service);
		// A sqlOrderId of x is not a number; the wait for SendFax is given 30 seconds instead of
		// the default 10.
		File.WriteAllText(Path.Combine(TestEnvironment.Folder("XmlSend"), "order107.xml"), "<receivedOrder><sqlOrderId>x</sqlOrderId></receivedOrder>");
		Assert.True(TestEnvironment.WaitFor(() => File.Exists(Path.Combine(TestEnvironment.Folder("SendFax"), "order107.xml")), 30));
		File.Delete(Path.Combine(TestEnvironment.Folder("SendFax"), "order107.xml"));
	}

	[Fact]
	public void StartUpPassSendsWhatWaitsInTheFaxFolder()
	{
		Server1WindowsService service = TestEnvironment.Service;
		File.WriteAllText(Path.Combine(TestEnvironment.Folder("SendFax"), "order104.xml"), Order(104));
		Stubs.BranchServer branch = TestEnvironment.StartBranch();
		try
		{
			// OnStart is non-public, so it is invoked by reflection with an empty argument array;
			// its start-up pass sends what waits in SendFax.
			typeof(Server1WindowsService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
			Assert.True(TestEnvironment.WaitFor(() => Received(104) == 1));
			// The wait ends only when XmlSend holds no order104.xml, so a copy left there by the
			// pass fails the test.
			Assert.True(TestEnvironment.WaitFor(() => !File.Exists(Path.Combine(TestEnvironment.Folder("XmlSend"), "order104.xml"))));
			Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder("SendFax"), "order104.xml")));
		}
		finally
		{
			// OnStop would abort the pass, which in this process would spoil later sends and logs:
			// the pass ends by itself (the tray tests stop the service with OnStop)
			TestEnvironment.WaitFor(() => !TestEnvironment.Private<System.Threading.Thread>(service, "m_thread").IsAlive, 30);
			// The branch stops only once the pass's m_thread has ended or 30 seconds have passed.
			branch.Stop();
		}
	}
}
