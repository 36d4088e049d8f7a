/*
 * Eight cards in four columns; the win unlocks JOGO4x3 and opens Jogo4x3.
 */
namespace com.zentavia.PrincessesMemoryGame {
	public class Jogo4x2 : JogoPage
	{
		public Jogo4x2() : base(8, 4, "JOGO4x3", () => new Jogo4x3())
		{
		}
	}
}
