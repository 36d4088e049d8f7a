using Xamarin.Forms;

namespace com.zentavia.PrincessesMemoryGame
{
	/// <summary>
	/// The ad banner. A phone's renderer fills it with the ad; without one it stays blank.
	/// </summary>
	public class AdMobView : View
	{
	}
}
