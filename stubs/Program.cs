// Starts the stand-ins that the programs need here, each until the process is ended:
//   Stubs.exe sqlserver DATAFOLDER SCHEMA.sql... [-port:1433]
//   Stubs.exe branch PORT ORDERSFILE
using System;
using System.Linq;
using System.Threading;

namespace Stubs
{
	static class Program
	{
		static int Main(string[] args)
		{
			string port = args.Where(a => a.StartsWith("-port:")).Select(a => a.Substring(6)).FirstOrDefault();
			args = args.Where(a => !a.StartsWith("-port:")).ToArray();
			if (args.Length >= 2 && args[0] == "sqlserver")
				new SqlServer(args[1], int.Parse(port ?? "1433"), args.Skip(2).ToArray()).Start();
			else if (args.Length == 3 && args[0] == "branch")
				new BranchServer(int.Parse(args[1]), args[2]).Start();
			else
			{
				Console.Error.WriteLine("usage: Stubs.exe sqlserver DATAFOLDER SCHEMA.sql... [-port:1433] | Stubs.exe branch PORT ORDERSFILE");
				return 2;
			}
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
