using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame {
	/// <summary>
	/// The page of every level without a clock: the timer pages' game and win flow, made from the
	/// number of cards and columns, the key its win unlocks and the level its win opens.
	/// </summary>
	public partial class JogoPage : ContentPage
	{
		private Jogo jogo;
		private JogoHelper jogoHelper = new JogoHelper();
		private TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
		private string nextLevelKey;
		private Func<Page> nextLevel;

		/// <param name="nextLevel">Creates the level to open after the win; null goes back to the Menu.</param>
		public JogoPage(int totalCartas, int colunas, string nextLevelKey, Func<Page> nextLevel)
		{
			this.InitializeComponent();

			this.nextLevelKey = nextLevelKey;
			this.nextLevel = nextLevel;
			this.jogo = new Jogo() { totalCartas = totalCartas, IsSoundActived = SettingsHelper.ReadSettingsKey("SOM") != "INACTIVED" };

			this.ImageBackground.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.background.png");
			this.ImageTitle.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.logotipo.png");

			for (int i = 0; i < colunas; i++)
				this.GridCartas.ColumnDefinitions.Add(new ColumnDefinition());
			Grid.SetColumnSpan(this.ImageTitle, colunas);

			this.jogoHelper.InitializeAdMob(GridCartas, totalCartas / colunas + 1, colunas);

			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				if (sender is Xamarin.Forms.Image)
					this.Card_Click(sender, e);
			};

			this.jogoHelper.StartGame(true, GridCartas, this.tapGestureRecognizer, jogo);
		}

		private async void Card_Click(object sender, EventArgs e)
		{
			if (!this.jogo.cardEventInvoked)
			{
				this.jogo.cardEventInvoked = true;
				this.jogoHelper.ValidateCardClick((Xamarin.Forms.Image)sender, this.jogo);

				if (jogoHelper.CheckForWinner(this, GridCartas, this.jogo))
				{
					await Task.Delay(500);

					var tapGestureRecognizer = new TapGestureRecognizer();
					tapGestureRecognizer.Tapped += (senderPopUp, ePopUp) =>
						{
							this.OnPopUpOKButtonClicked();
						};

					this.popUpMessage.ShowPopUp(jogoHelper.GetWinMessage(), tapGestureRecognizer);
				}
			}
		}

		public void OnPopUpOKButtonClicked()
		{
			this.popUpMessage.HidePopUp();

			SettingsHelper.WriteSettingsKey(this.nextLevelKey, "UNLOCKED");

			var page = this.nextLevel();
			if (page == null)
			{
				Navigation.PopAsync();
				return;
			}
			Navigation.PushAsync(page);
			// Removing this page after the push keeps Back from returning to a finished game.
			Navigation.RemovePage(this);
		}
	}
}
