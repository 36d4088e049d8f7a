using Plugin.Settings;

namespace com.zentavia.PrincessesMemoryGame
{
	/// <summary>
	/// The game's keys (JOGO3x2, SOM, ...) as stored strings. A key never written reads empty.
	/// </summary>
	public static class SettingsHelper
	{
		public static string ReadSettingsKey (string key)
		{
			return CrossSettings.Current.GetValueOrDefault (key, string.Empty);
		}

		public static void WriteSettingsKey (string key, string value)
		{
			CrossSettings.Current.AddOrUpdateValue (key, value);
		}
	}
}
