/*
 * Runs a timed 16-card memory round with a 120-second countdown: one shared recognizer sends taps
 * to Card_Click, and a one-second timer ticks while jogo is non-null. Expiry offers a restart of
 * the same round, and a win unlocks JOGO5x4 and replaces this page with Jogo5x4.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame {
	public partial class Jogo4x4Timer : ContentPage
	{
		public const int GAME_TIMER = 120;
		
		private Jogo jogo = new Jogo() { totalCartas = 16, IsSoundActived = SettingsHelper.ReadSettingsKey("SOM") != "INACTIVED" };
		private JogoHelper jogoHelper = new JogoHelper();
		private TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();

		public Jogo4x4Timer()
		{
			this.InitializeComponent();

			this.ImageBackground.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.background.png");
			this.ImageTitle.Source = Xamarin.Forms.ImageSource.FromResource("PrincessesMemoryGame.Images.Default.logotipo.png");

			this.jogoHelper.InitializeAdMob(GridCartas, 5, 4);

			tapGestureRecognizer.Tapped += (sender, e) =>
			{
				if (sender is Xamarin.Forms.Image)
					Card_Click(sender, e);
			};

			jogoHelper.StartGame(true, GridCartas, tapGestureRecognizer, jogo);

			jogo.timerCounter = Jogo4x4Timer.GAME_TIMER;
			this.StartTimer();
		}

		private async void Card_Click(object sender, EventArgs e)
		{
			// cardEventInvoked is set before validating, so a second tap is ignored while this one
			// is handled. Taps are also ignored once jogo is null.
			if (this.jogo != null && !this.jogo.cardEventInvoked)
			{
				this.jogo.cardEventInvoked = true;
				jogoHelper.ValidateCardClick((Xamarin.Forms.Image)sender, this.jogo);

				if(jogoHelper.CheckForWinner(this, GridCartas, this.jogo))
				{
					// jogo is cleared before the half-second delay so the timer stops and the
					// countdown cannot raise the expiry popup after a win.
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

            SettingsHelper.WriteSettingsKey("JOGO5x4", "UNLOCKED");

            Navigation.PushAsync(new Jogo5x4());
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
				}
				else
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
				// With 120, the label shows 120 down to 0 over 121 ticks. The tick that shows 0
				// also sets -1 and opens the expiry popup, and at -1 no branch matches, so the
				// display holds until the restart resets it.
				if (jogo.timerCounter > 0)
				{
					this.LabelTimer.Text = jogo.timerCounter.ToString();
					this.jogo.timerCounter--;
				}
				else if (jogo.timerCounter == 0)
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

            popUpMessage.ShowPopUp(jogoHelper.GetExpiredMessage(), tapGestureRecognizer);
		}

		public void OnPopUpExpiredOKButtonClicked()
		{
			// The restart keeps the same jogo and passes no new recognizer. Resetting the counter
			// afterward takes it off -1, so ticking resumes from 120.
			this.jogoHelper.StartGame(false, GridCartas, null, jogo);

			this.jogo.timerCounter = Jogo4x4Timer.GAME_TIMER;

            popUpMessage.HidePopUp();
		}

		protected override void OnDisappearing()
		{
			this.jogo = null;
		}
	}
}
