// Stand-in for a phone's sound output: it opens the embedded sound, so a missing one fails, and
// prints which sound played instead of playing it.
using System;
using System.IO;

namespace com.zentavia.PrincessesMemoryGame.Platform
{
	public class SoundPlayer : ISoundPlayer
	{
		public static int PlayCount { get; private set; }

		public void PlaySound (string resourceName)
		{
			using (var sound = typeof (App).Assembly.GetManifestResourceStream (resourceName))
				if (sound == null)
					throw new FileNotFoundException ("No embedded sound", resourceName);
			PlayCount++;
			Console.WriteLine ("(sound: " + resourceName + ")");
		}
	}
}
