/*
 * Checks the receive path: a reply written into XmlRecive carries a functionId, an order id and a
 * bill number, which the service applies to the call-center database before the file disappears
 * from the folder. Rows are set up and results read back through TestEnvironment.Sql on the
 * CallCenter connection.
 */
extern alias service;
using System.IO;
using Xunit;

/// <summary>
/// Branch replies written into the receive folder reach the database through the service's
/// receive watcher.
/// </summary>
public class ReplyTests
{
	static object Sql(string sql)
	{
		return TestEnvironment.Sql(TestEnvironment.CallCenter, sql);
	}

	/// <summary>
	/// The reply, then a line end written a moment later, which raises the watcher again.
	/// </summary>
	static void Reply(string name, int functionId, int orderId, int billNo)
	{
		Assert.NotNull(TestEnvironment.Service);
		// Sharing read, write and delete lets the service open and remove the file while this
		// writer is still open.
		using (StreamWriter reply = new StreamWriter(new FileStream(Path.Combine(TestEnvironment.Folder("XmlRecive"), name), FileMode.Create, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete)))
		{
			reply.Write("<receivedOrder><functionId>" + functionId + "</functionId><receivedOrderId>" + orderId + "</receivedOrderId><receivedbillNo>" + billNo + "</receivedbillNo></receivedOrder>");
			reply.Flush();
			// The pause splits the reply into two writes, so one reply raises the watcher twice.
			System.Threading.Thread.Sleep(300);
			reply.WriteLine();
		}
	}

	static bool Applied(string name)
	{
		// A reply counts as applied once its file is gone from XmlRecive, within the default 10
		// seconds.
		return TestEnvironment.WaitFor(() => !File.Exists(Path.Combine(TestEnvironment.Folder("XmlRecive"), name)));
	}

	[Fact]
	public void BillThenDoneUpdateOrderCustomerAndStatus()
	{
		Sql("insert into customers values (10, 'old', 4)");
		Sql("insert into calls values (20, 10)");
		Sql("insert into orders (orderId, callId, orderText) values (30, 20, 'two pizzas bolo7onsh internal note')");

		// functionId 1 stores the bill number 555 as the order's rmBillId.
		Reply("bill30.xml", 1, 30, 555);
		Assert.True(TestEnvironment.WaitFor(() => 555.Equals(Sql("select rmBillId from orders where orderId = 30"))));
		Assert.True(Applied("bill30.xml"));

		// functionId 2 with the matching bill 555 marks the order done.
		Reply("done30.xml", 2, 30, 555);
		Assert.True(Applied("done30.xml"));
		// The wait gives the status and customer updates time to land after the file has gone.
		System.Threading.Thread.Sleep(500);
		Assert.Equal("1", Sql("select count(*) from orderStatus where orderId = 30 and orderStatus = 4").ToString());
		Assert.Equal(1, Sql("select rmStatus from orders where orderId = 30"));
		// The stored text ends where the marker word in the order text begins, and its trailing
		// space is kept.
		Assert.Equal("two pizzas ", Sql("select customerLastOrder from customers where customerId = 10"));
		// The customer's order count goes from the inserted 4 to 5.
		Assert.Equal(5, Sql("select customerOrdersCount from customers where customerId = 10"));
		Assert.Equal("two pizzas ", Sql("select orderText from orderStatus where orderId = 30"));
	}

	[Fact]
	public void DoneWithAnotherBillLeavesTheOrder()
	{
		Sql("insert into customers values (11, '', 0)");
		Sql("insert into calls values (21, 11)");
		Sql("insert into orders (orderId, callId, orderText, rmBillId) values (31, 21, 'soup', 600)");

		// Bill 601 differs from the stored 600, so nothing changes: no status row, rmStatus stays
		// 0 and the count stays 0.
		Reply("done31.xml", 2, 31, 601);
		Assert.True(Applied("done31.xml"));
		Assert.Equal(0, Sql("select rmStatus from orders where orderId = 31"));
		Assert.Equal(600, Sql("select rmBillId from orders where orderId = 31"));
		Assert.Equal("0", Sql("select count(*) from orderStatus where orderId = 31").ToString());
		Assert.Equal(0, Sql("select customerOrdersCount from customers where customerId = 11"));
	}

	[Fact]
	public void MalformedReplyIsOnlyLogged()
	{
		Assert.NotNull(TestEnvironment.Service);
		// A functionId of x is not a number, so the reply only leaves a read exception in
		// Detailed.log.
		File.WriteAllText(Path.Combine(TestEnvironment.Folder("XmlRecive"), "bad.xml"), "<receivedOrder><functionId>x</functionId></receivedOrder>");
		Assert.True(TestEnvironment.WaitFor(() => TestEnvironment.Log("Detailed.log").Contains("(recivedXML) read exception")));
	}
}
