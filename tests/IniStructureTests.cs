/*
 * Checks IniStructure on a small file: lookups by section and key name or by zero-based position,
 * trimming, splitting at the first equals sign, and changes that survive WriteIni and a fresh
 * ReadIni.
 */
using System.IO;
using Xunit;

public class IniStructureTests
{
	[Fact]
	public void ReadsByNameAndPositionAndWritesChangesBack()
	{
		string file = Path.Combine(TestEnvironment.Folder("ini"), "rules.ini");
		// ' a = 1 ' must read back as key a with value 1, so names and values are trimmed, and
		// 'not a key' has no equals sign, so it adds no key to Servers.
		File.WriteAllText(file, "[Paths]\n a = 1 \n\n[Servers]\nIP1=http://x=1\nIP2=two\nnot a key\n[Names]\nServer1=one\n");
		IniStructure ini = IniStructure.ReadIni(file);
		Assert.Equal("1", ini.GetValue("Paths", "a"));
		// Section 1, key 0 is Servers/IP1, and its value keeps everything after the first equals
		// sign.
		Assert.Equal("http://x=1", ini.GetValue(1, 0));
		Assert.Equal("IP2", ini.GetKeyName(1, 1));
		Assert.Equal(new[] { "IP1", "IP2" }, ini.GetKeys("Servers"));
		Assert.Empty(ini.GetKeys("Missing"));
		Assert.Null(ini.GetValue("Servers", "IP9"));

		Assert.False(ini.AddValue("Servers", "IP1", "again"));
		Assert.True(ini.AddValue("Servers", "IP3", "three"));
		Assert.True(ini.AddValue("New", "k", "v"));
		Assert.True(ini.ModifyValue("Names", "Server1", "first"));
		Assert.False(ini.ModifyValue("Names", "Server9", "none"));
		Assert.True(ini.DeleteValue("Servers", "IP1"));
		Assert.False(ini.DeleteValue("Servers", "IP1"));
		IniStructure.WriteIni(ini, file);

		IniStructure again = IniStructure.ReadIni(file);
		Assert.Equal(new[] { "IP2", "IP3" }, again.GetKeys("Servers"));
		Assert.Equal("three", again.GetValue(1, 1));
		Assert.Equal("first", again.GetValue("Names", "Server1"));
		// The added section New follows Paths, Servers and Names, so it is section 3.
		Assert.Equal("v", again.GetValue(3, 0));
	}
}
