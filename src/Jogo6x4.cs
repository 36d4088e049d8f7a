/*
 * 24 cards in six columns; the win unlocks JOGO6x4TIMER and opens Jogo6x4Timer.
 */
namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo6x4 : JogoPage
	{
		public Jogo6x4() : base(24, 6, "JOGO6x4TIMER", () => new Jogo6x4Timer())
		{
		}
	}
}
