using System.Collections;
using System.IO;

/// <summary>
/// A plain ini file: [Section] lines and key=value lines. Sections and keys keep their file
/// order, since registered servers are read by section and key position. Compiled into both
/// programs.
/// </summary>
public class IniStructure
{
	private ArrayList sectionNames = new ArrayList();
	// one Section per name, at the same position
	private ArrayList sections = new ArrayList();

	private class Section
	{
		public ArrayList Keys = new ArrayList();
		public ArrayList Values = new ArrayList();
	}

	public static IniStructure ReadIni(string fileName)
	{
		IniStructure ini = new IniStructure();
		string section = null;
		foreach (string fileLine in File.ReadAllLines(fileName))
		{
			string line = fileLine.Trim();
			int equals = line.IndexOf('=');
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				section = line.Substring(1, line.Length - 2).Trim();
				ini.GetSection(section, true);
			}
			else if (section != null && equals > 0)
				ini.AddValue(section, line.Substring(0, equals).Trim(), line.Substring(equals + 1).Trim());
		}
		return ini;
	}

	public static void WriteIni(IniStructure ini, string fileName)
	{
		StreamWriter iniFile = new StreamWriter(fileName, false);
		try
		{
			for (int i = 0; i < ini.sections.Count; i++)
			{
				Section section = (Section)ini.sections[i];
				iniFile.WriteLine("[" + ini.sectionNames[i] + "]");
				for (int k = 0; k < section.Keys.Count; k++)
					iniFile.WriteLine(section.Keys[k] + "=" + section.Values[k]);
				iniFile.WriteLine();
			}
		}
		finally
		{
			iniFile.Close();
		}
	}

	/// <summary>
	/// Null when the section or the key is missing.
	/// </summary>
	public string GetValue(string section, string key)
	{
		Section found = GetSection(section, false);
		if (found == null || found.Keys.IndexOf(key) < 0)
			return null;
		return (string)found.Values[found.Keys.IndexOf(key)];
	}

	public string GetValue(int sectionIndex, int keyIndex)
	{
		return (string)((Section)sections[sectionIndex]).Values[keyIndex];
	}

	public string GetKeyName(int sectionIndex, int keyIndex)
	{
		return (string)((Section)sections[sectionIndex]).Keys[keyIndex];
	}

	/// <summary>
	/// The key names in file order; none for a missing section.
	/// </summary>
	public string[] GetKeys(string section)
	{
		Section found = GetSection(section, false);
		if (found == null)
			return new string[0];
		return (string[])found.Keys.ToArray(typeof(string));
	}

	/// <summary>
	/// Appends the key at the end of the section, making the section if it is missing. A key
	/// that is already there is left as it is and false is returned.
	/// </summary>
	public bool AddValue(string section, string key, string value)
	{
		Section found = GetSection(section, true);
		if (found.Keys.IndexOf(key) >= 0)
			return false;
		found.Keys.Add(key);
		found.Values.Add(value);
		return true;
	}

	public bool ModifyValue(string section, string key, string value)
	{
		Section found = GetSection(section, false);
		if (found == null || found.Keys.IndexOf(key) < 0)
			return false;
		found.Values[found.Keys.IndexOf(key)] = value;
		return true;
	}

	public bool DeleteValue(string section, string key)
	{
		Section found = GetSection(section, false);
		if (found == null || found.Keys.IndexOf(key) < 0)
			return false;
		found.Values.RemoveAt(found.Keys.IndexOf(key));
		found.Keys.Remove(key);
		return true;
	}

	private Section GetSection(string section, bool create)
	{
		int index = sectionNames.IndexOf(section);
		if (index >= 0)
			return (Section)sections[index];
		if (!create)
			return null;
		sectionNames.Add(section);
		sections.Add(new Section());
		return (Section)sections[sections.Count - 1];
	}
}
