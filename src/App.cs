/*
 * Starts on the Menu inside a NavigationPage, which levels push onto and pop from.
 */
using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame
{
	public class App : Application
	{
		public App ()
		{
			MainPage = new NavigationPage (new Menu ());
		}
	}
}
