/*
 * Sixteen cards in four columns; the win unlocks JOGO4x4TIMER and opens Jogo4x4Timer.
 */
namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo4x4 : JogoPage
	{
		public Jogo4x4() : base(16, 4, "JOGO4x4TIMER", () => new Jogo4x4Timer())
		{
		}
	}
}
