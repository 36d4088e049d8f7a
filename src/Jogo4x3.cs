/*
 * Twelve cards in four columns; the win unlocks JOGO4x3TIMER and opens Jogo4x3Timer.
 */
namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo4x3 : JogoPage
	{
		public Jogo4x3() : base(12, 4, "JOGO4x3TIMER", () => new Jogo4x3Timer())
		{
		}
	}
}
