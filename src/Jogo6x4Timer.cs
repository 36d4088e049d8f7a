/*
 * Runs a 24-card level against a 240-second clock. JogoHelper deals and judges the cards, and a
 * timer shows and lowers jogo.timerCounter on LabelTimer once a second. Running out of time shows
 * the expired pop-up, whose OK deals the pictures again on the same cards and restarts the count;
 * a win shows the win pop-up. Setting jogo to null, on a win or when the page disappears, ends
 * both the taps and the timer.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame {
	public partial class Jogo6x4Timer : ContentPage
	{
		public const int GAME_TIMER = 240;
		
		private Jogo jogo = new Jogo() { totalCartas = 24, IsSoundActived = SettingsHelper.ReadSettingsKey("SOM") != "INACTIVED" };
		private JogoHelper jogoHelper = new JogoHelper();
		private TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

		public Jogo6x4Timer()
		{
			this.InitializeComponent();

			this.ImageBackground.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.background.png");
			this.ImageTitle.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.logotipo.png");

			// The banner takes row 5 across six columns; with six grid columns the cards fill rows
			// 1 to 4, since 1 + 23 / 6 = 4.
			this.jogoHelper.InitializeAdMob(GridCartas, 5, 6);

			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				if (sender is Xamarin.Forms.Image)
					Card_Click(sender, e);
			};

			jogoHelper.StartGame(true, GridCartas, tapGestureRecognizer, jogo);

			jogo.timerCounter = Jogo6x4Timer.GAME_TIMER;
			this.StartTimer();
		}

		private async void Card_Click(object sender, EventArgs e)
		{
			if (this.jogo != null && !this.jogo.cardEventInvoked)
			{
				this.jogo.cardEventInvoked = true;
				jogoHelper.ValidateCardClick((Xamarin.Forms.Image)sender, this.jogo);

				if(jogoHelper.CheckForWinner(this, GridCartas, this.jogo))
				{
					// The null makes Card_Click's guard reject taps during the half second below,
					// and makes the timer callback return false on its next call.
					this.jogo = null;
					await Task.Delay(500);

					var tapGestureRecognizer = new TapGestureRecognizer();
					tapGestureRecognizer.Tapped += async (senderPopUp, ePopUp) =>
						{
							this.OnPopUpOKButtonClicked();
						};

					this.popUpMessage.ShowPopUp(jogoHelper.GetWinMessage(), tapGestureRecognizer);
				}
			}
		}

		public void OnPopUpOKButtonClicked()
		{
			popUpMessage.HidePopUp();

			// The last level: its win unlocks nothing and goes back to the Menu.
			Navigation.PopAsync();
		}

		private void StartTimer()
		{
			Device.StartTimer(new TimeSpan(0, 0, 1), () =>
			{
				if (jogo != null)
				{
					this.ChangeTimerValue();
					return true;
				}
				else
				{
					return false;
				}
			});
		}

		private void ChangeTimerValue()
		{
			if (jogo != null)
			{
				if (jogo.timerCounter > 0)
				{
					this.LabelTimer.Text = jogo.timerCounter.ToString();
					this.jogo.timerCounter--;
				}
				else if (jogo.timerCounter == 0)
				{
					// Starting from 240, the first tick shows 240 and the 241st shows 0, which
					// opens the expired pop-up once.
					this.LabelTimer.Text = jogo.timerCounter.ToString();
					this.jogo.timerCounter--;

					this.ShowMessageTimeExpired();
				}
			}
		}

		private void ShowMessageTimeExpired()
		{
			var tapGestureRecognizer = new TapGestureRecognizer();
			tapGestureRecognizer.Tapped += async (senderPopUp, ePopUp) =>
				{
					this.OnPopUpExpiredOKButtonClicked();
				};

			popUpMessage.ShowPopUp(jogoHelper.GetExpiredMessage(), tapGestureRecognizer);
		}

		public void OnPopUpExpiredOKButtonClicked()
		{
			// With false, StartGame keeps the existing cards and their recognizer, so the null
			// recognizer goes unused.
			this.jogoHelper.StartGame(false, GridCartas, null, jogo);

			this.jogo.timerCounter = Jogo6x4Timer.GAME_TIMER;

			popUpMessage.HidePopUp();
		}

		protected override void OnDisappearing()
		{
			this.jogo = null;
		}
	}
}
