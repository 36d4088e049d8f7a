using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame
{
	/// <summary>
	/// The rules shared by every level. A card's ClassId names the picture it shows: "verso" while
	/// face down, "princesa1" to "princesa12" face up.
	/// </summary>
	public class JogoHelper
	{
		private static readonly Random random = new Random ();

		public void InitializeAdMob (Grid grid, int row, int columnSpan)
		{
			var adMobView = new AdMobView ();
			grid.Children.Add (adMobView, 0, row);
			Grid.SetColumnSpan (adMobView, columnSpan);
		}

		/// <summary>
		/// Deals the pictures again in a random order with every card face down. Only the first
		/// time are the cards created: card i at column i % columns and row 1 + i / columns, below
		/// the title.
		/// </summary>
		public void StartGame (bool firstTime, Grid grid, TapGestureRecognizer tapGestureRecognizer, Jogo jogo)
		{
			if (firstTime) {
				var colunas = grid.ColumnDefinitions.Count;
				for (int i = 0; i < jogo.totalCartas; i++) {
					var carta = new Image ();
					carta.GestureRecognizers.Add (tapGestureRecognizer);
					grid.Children.Add (carta, i % colunas, 1 + i / colunas);
					jogo.cartas.Add (carta);
				}
			}

			jogo.figuras = Enumerable.Range (1, jogo.totalCartas / 2)
				.SelectMany (n => new [] { "princesa" + n, "princesa" + n })
				.OrderBy (figura => random.Next ()).ToList ();
			foreach (var carta in jogo.cartas)
				this.TurnCard (carta, "verso");

			jogo.primeiraCarta = null;
			jogo.paresEncontrados = 0;
			jogo.cardEventInvoked = false;
		}

		/// <summary>
		/// Turns a face-down card up. The second of two stays up when it matches the first; else both
		/// are shown for a second and turned down again. cardEventInvoked is cleared at the end.
		/// </summary>
		public async void ValidateCardClick (Image carta, Jogo jogo)
		{
			if (carta.ClassId == "verso") {
				this.TurnCard (carta, jogo.figuras [jogo.cartas.IndexOf (carta)]);
				if (jogo.IsSoundActived)
					DependencyService.Get<ISoundPlayer> ().PlaySound ("PrincessesMemoryGame.Sounds.carta.wav");

				if (jogo.primeiraCarta == null) {
					jogo.primeiraCarta = carta;
				} else if (jogo.primeiraCarta.ClassId == carta.ClassId) {
					jogo.paresEncontrados++;
					jogo.primeiraCarta = null;
				} else {
					var primeiraCarta = jogo.primeiraCarta;
					jogo.primeiraCarta = null;
					await Task.Delay (1000);
					this.TurnCard (primeiraCarta, "verso");
					this.TurnCard (carta, "verso");
				}
			}
			jogo.cardEventInvoked = false;
		}

		public bool CheckForWinner (Page page, Grid grid, Jogo jogo)
		{
			return jogo.paresEncontrados == jogo.totalCartas / 2;
		}

		public string GetWinMessage ()
		{
			return "Parabéns! Você encontrou todos os pares!";
		}

		public string GetExpiredMessage ()
		{
			return "O tempo acabou! Tente outra vez.";
		}

		private void TurnCard (Image carta, string figura)
		{
			carta.ClassId = figura;
			carta.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default." + figura + ".png");
		}
	}
}
