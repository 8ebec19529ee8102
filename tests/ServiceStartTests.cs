/*
 * Checks that building the service loads the root inf.ini that TestEnvironment wrote into the
 * static structConfig values, and that it logs a retry object for the registered branch.
 */
extern alias service;
using Xunit;
using service::Server1WindowsSevice;

public class ServiceStartTests
{
	[Fact]
	public void ConstructionLoadsTheIniFile()
	{
		Assert.NotNull(TestEnvironment.Service);
		Assert.Equal(TestEnvironment.Folder("XmlSend"), structConfig.XmlSendFolder);
		// 1000 and 1 are the Interval and FaxRetryTimes values written in inf.ini.
		Assert.Equal(1000, structConfig.Interval);
		Assert.Equal(1, structConfig.FaxRetryTimes);
		Assert.Contains(TestEnvironment.BranchUrl, structConfig.registeredServersIPs.ToArray());
		Assert.Contains("Branch 1", structConfig.registeredServersNames.ToArray());
		Assert.Contains("retryForServer object  Created for server :" + TestEnvironment.BranchUrl, TestEnvironment.Log("Detailed.log"));
	}
}
