namespace com.zentavia.PrincessesMemoryGame
{
	/// <summary>
	/// Plays a sound embedded in this assembly. Each phone's platform project provides it through
	/// DependencyService.
	/// </summary>
	public interface ISoundPlayer
	{
		void PlaySound (string resourceName);
	}
}
