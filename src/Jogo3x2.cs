/*
 * Six cards in three columns; the win unlocks JOGO4x2 and opens Jogo4x2.
 */
namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo3x2 : JogoPage
	{
		public Jogo3x2() : base(6, 3, "JOGO4x2", () => new Jogo4x2())
		{
		}
	}
}
