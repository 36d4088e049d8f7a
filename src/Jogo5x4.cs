namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo5x4 : JogoPage
	{
		// Jogo5x4Timer opens only with the purchase, the Menu's condition for its tile.
		public Jogo5x4() : base(20, 5, "JOGO5x4TIMER",
			() => SettingsHelper.ReadSettingsKey("INAPPPURCHASE") == "UNLOCKED" ? new Jogo5x4Timer() : null)
		{
		}
	}
}
