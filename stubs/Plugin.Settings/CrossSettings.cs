// Stand-in for the Xam.Plugins.Settings package, which is not served here. CrossSettings.Current
// keeps string values in a key=value file beside the running program, so progress survives a
// restart as it does in a phone's preferences.
using System;
using System.IO;
using System.Linq;

namespace Plugin.Settings
{
	public class CrossSettings
	{
		public static CrossSettings Current { get; } = new CrossSettings ();

		static readonly string path = Path.Combine (AppContext.BaseDirectory, "Settings.txt");

		public string GetValueOrDefault (string key, string defaultValue)
		{
			var line = Lines ().FirstOrDefault (l => l.StartsWith (key + "="));
			return line == null ? defaultValue : line.Substring (key.Length + 1);
		}

		public void AddOrUpdateValue (string key, string value)
		{
			File.WriteAllLines (path, Lines ().Where (l => !l.StartsWith (key + "=")).Concat (new [] { key + "=" + value }));
		}

		static string[] Lines ()
		{
			return File.Exists (path) ? File.ReadAllLines (path) : new string[0];
		}
	}
}
