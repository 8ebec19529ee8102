// Stand-in for the tray program's sound helper (outside code that can't be had here): plays a wave
// file through System.Media.SoundPlayer.
using System.IO;
using System.Media;

namespace dll_delete
{
	public class Sound
	{
		public static void PlayWaveFile(string file)
		{
			// SoundPlayer takes a path that File.Exists does not find for a URI
			new SoundPlayer(Path.GetFullPath(file)).Play();
		}
	}
}
