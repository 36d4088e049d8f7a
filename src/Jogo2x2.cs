/*
 * Four cards in two columns; the win unlocks JOGO3x2 and opens Jogo3x2.
 */
namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo2x2 : JogoPage
	{
		public Jogo2x2() : base(4, 2, "JOGO3x2", () => new Jogo3x2())
		{
		}
	}
}
