using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame
{
	public partial class Settings : ContentPage
	{
		/// <param name="tapGestureRecognizerZerarFases">The Menu's reset, run by a tap on the reset image.</param>
		public Settings (TapGestureRecognizer tapGestureRecognizerZerarFases)
		{
			InitializeComponent ();

			ImageBackground.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.background.png");

			ImageZerarFases.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.zerarFases.png");
			ImageZerarFases.GestureRecognizers.Add (tapGestureRecognizerZerarFases);

			// As with the Menu's tiles, ClassId records which image is showing: ACTIVED or INACTIVED.
			ShowSound (SettingsHelper.ReadSettingsKey ("SOM") != "INACTIVED" ? "ACTIVED" : "INACTIVED");
			var tapGestureRecognizerSound = new TapGestureRecognizer ();
			tapGestureRecognizerSound.Tapped += (sender, e) => {
				var som = ImageSound.ClassId == "ACTIVED" ? "INACTIVED" : "ACTIVED";
				SettingsHelper.WriteSettingsKey ("SOM", som);
				ShowSound (som);
			};
			ImageSound.GestureRecognizers.Add (tapGestureRecognizerSound);
		}

		private void ShowSound (string som)
		{
			ImageSound.ClassId = som;
			ImageSound.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.sound" + (som == "ACTIVED" ? "" : "Off") + ".png");
		}
	}
}
