/*
 * Runs a timed 12-card memory round: the constructor lays out the cards, routes taps to Card_Click
 * and starts a one-second countdown. The shared jogo field holds the round's state, and nulling it
 * on a win or when the page disappears stops the timer and turns off taps. Expiry offers a
 * restart, and a win unlocks JOGO4x4 and replaces this page with Jogo4x4.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame {
	public partial class Jogo4x3Timer : ContentPage
	{
		public const int GAME_TIMER = 60;

		/// <summary>
		/// Sound stays on for any stored SOM value other than INACTIVED.
		/// </summary>
		private Jogo jogo = new Jogo() { totalCartas = 12, IsSoundActived = SettingsHelper.ReadSettingsKey("SOM") != "INACTIVED" };
		private JogoHelper jogoHelper = new JogoHelper();
		private TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

		public Jogo4x3Timer()
		{
			this.InitializeComponent();

			this.ImageBackground.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.background.png");
			this.ImageTitle.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.logotipo.png");

			this.jogoHelper.InitializeAdMob(GridCartas, 4, 4);

			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				if (sender is Xamarin.Forms.Image)
					this.Card_Click(sender, e);
			};

			this.jogoHelper.StartGame(true, GridCartas, this.tapGestureRecognizer, jogo);

			this.jogo.timerCounter = Jogo4x3Timer.GAME_TIMER;
			this.StartTimer();
		}

		private async void Card_Click(object sender, EventArgs e)
		{
			// Taps are ignored while this flag is set, so only one card click is handled at a
			// time, and once jogo is null, after the win or leaving the page.
			if (this.jogo != null && !this.jogo.cardEventInvoked)
			{
				this.jogo.cardEventInvoked = true;
				this.jogoHelper.ValidateCardClick((Xamarin.Forms.Image)sender, this.jogo);

				if (jogoHelper.CheckForWinner(this, GridCartas, this.jogo))
				{
					// Nulling jogo before the delay blocks taps during the wait and ends the timer
					// on its next tick, so no expiry popup can follow a win.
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
			this.popUpMessage.HidePopUp();

			SettingsHelper.WriteSettingsKey("JOGO4x4", "UNLOCKED");

			Navigation.PushAsync(new Jogo4x4());
			// Removing this page after pushing the next one keeps back navigation from reopening
			// the finished round.
			Navigation.RemovePage(this);
		}

		private void StartTimer()
		{
			Device.StartTimer(new TimeSpan(0, 0, 1), () =>
			{
				if (jogo != null)
				{
					this.ChangeTimerValue();
					return true;
				} else
				{
					//After finishing game jogo is set to null, so the event have to be removed
					return false;
				}
			});
		}

		private void ChangeTimerValue()
		{
			if (jogo != null)
			{
				// The label shows the value before decrementing: from 60, ticks show 60 down to 0,
				// then the counter hits -1 and the expiry popup opens. At -1 neither branch runs,
				// so the clock freezes until a restart.
				if (jogo.timerCounter > 0)
				{
					this.LabelTimer.Text = jogo.timerCounter.ToString();
					this.jogo.timerCounter--;
				} else if (jogo.timerCounter == 0)
				{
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

			this.popUpMessage.ShowPopUp(jogoHelper.GetExpiredMessage(), tapGestureRecognizer);
		}

		public void OnPopUpExpiredOKButtonClicked()
		{
			this.jogoHelper.StartGame(false, GridCartas, null, jogo);

			// Resetting the counter off -1 lets the next tick resume the countdown from 60.
			this.jogo.timerCounter = Jogo4x3Timer.GAME_TIMER;

			this.popUpMessage.HidePopUp();
		}

		protected override void OnDisappearing()
		{
			this.jogo = null;
		}
	}
}
