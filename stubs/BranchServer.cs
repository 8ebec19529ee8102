// Stand-in for a branch server's web service, so that the programs run here: answers SOAP on
// HttpListener at every path of http://127.0.0.1:PORT/. writeNewOrder (http://abstractvb.com/)
// records every order as a line in the orders file and answers a string made from that order;
// IsConnected (http://tempuri.org/) answers true; any other call gets a SOAP fault.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Stubs
{
	public class BranchServer
	{
		static readonly string[] OrderFields = { "strOrderType", "iSqlOrderId", "dIncomingDate", "dIncomingTime", "strOrder", "strCustomerInfo", "strCustomerType", "billNo" };
		readonly HttpListener listener = new HttpListener();
		readonly string ordersFile;

		public BranchServer(int port, string ordersFile)
		{
			this.ordersFile = ordersFile;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(() =>
			{
				try
				{
					while (true)
						Serve(listener.GetContext());
				}
				catch (HttpListenerException) { }
				catch (ObjectDisposedException) { }
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve(HttpListenerContext context)
		{
			string answer;
			try
			{
				XmlDocument request = new XmlDocument();
				request.Load(context.Request.InputStream);
				XmlElement call = (XmlElement)request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")[0].FirstChild;
				string result;
				if (call.LocalName == "writeNewOrder" && call.NamespaceURI == "http://abstractvb.com/")
				{
					string[] order = new string[OrderFields.Length];
					for (int i = 0; i < order.Length; i++)
						order[i] = OrderFields[i] + "=" + call[OrderFields[i], call.NamespaceURI].InnerText;
					lock (this)
						File.AppendAllText(ordersFile, string.Join(" | ", order) + Environment.NewLine);
					result = "Order " + call["iSqlOrderId", call.NamespaceURI].InnerText + " received, bill " + call["billNo", call.NamespaceURI].InnerText;
				}
				else if (call.LocalName == "IsConnected" && call.NamespaceURI == "http://tempuri.org/")
					result = "true";
				else
					throw new NotSupportedException("no operation " + call.LocalName + " in " + call.NamespaceURI);
				answer = "<" + call.LocalName + "Response xmlns=\"" + call.NamespaceURI + "\"><" + call.LocalName + "Result>" + SecurityElement.Escape(result) +
					"</" + call.LocalName + "Result></" + call.LocalName + "Response>";
			}
			catch (Exception e)
			{
				context.Response.StatusCode = 500;
				answer = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>";
			}
			byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
				answer + "</soap:Body></soap:Envelope>");
			context.Response.ContentType = "text/xml; charset=utf-8";
			// no connection is kept for the next call, which would wait on it once Stop has run
			context.Response.KeepAlive = false;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
