using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame
{
	/// <summary>
	/// A message over the whole page, hidden until ShowPopUp. Its OK image runs only the
	/// recognizer of the last ShowPopUp.
	/// </summary>
	public partial class PopUpMessage : ContentView
	{
		public PopUpMessage ()
		{
			InitializeComponent ();

			ImageOK.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.ok.png");
		}

		public void ShowPopUp (string message, TapGestureRecognizer okTapGestureRecognizer)
		{
			LabelMessage.Text = message;
			ImageOK.GestureRecognizers.Clear ();
			ImageOK.GestureRecognizers.Add (okTapGestureRecognizer);
			IsVisible = true;
		}

		public void HidePopUp ()
		{
			IsVisible = false;
		}
	}
}
