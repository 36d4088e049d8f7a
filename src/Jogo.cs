using System.Collections.Generic;
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame
{
	/// <summary>
	/// The state of one game. figuras [i] is the picture behind cartas [i].
	/// </summary>
	public class Jogo
	{
		public int totalCartas { get; set; }
		public bool IsSoundActived { get; set; }
		public bool cardEventInvoked { get; set; }
		public int timerCounter { get; set; }

		public List<Image> cartas { get; } = new List<Image> ();
		public List<string> figuras { get; set; }
		public Image primeiraCarta { get; set; }
		public int paresEncontrados { get; set; }
	}
}
