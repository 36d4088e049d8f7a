using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Xunit;
using com.zentavia.PrincessesMemoryGame.Platform;

// Xamarin.Forms keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace com.zentavia.PrincessesMemoryGame.Tests
{
	/// <summary>
	/// Each test starts the app with only the given keys unlocked and plays it through the phone
	/// stand-in, as the example does.
	/// </summary>
	public class GameTests
	{
		private static readonly string[] MenuKeys = { "JOGO3x2", "JOGO4x2", "JOGO4x3", "JOGO4x4", "JOGO5x4", "JOGO4x3TIMER", "JOGO4x4TIMER" };

		private Phone phone;

		private void Start (params string[] unlocked)
		{
			// Deleting the file that CrossSettings keeps clears every key, so only the keys
			// written next are set.
			File.Delete (Path.Combine (AppContext.BaseDirectory, "Settings.txt"));
			foreach (var key in unlocked)
				SettingsHelper.WriteSettingsKey (key, "UNLOCKED");
			Restart ();
		}

		private void Restart ()
		{
			// A new PlatformServices starts with no timers, and the phone ticks only its own, so
			// the timers of an earlier app never run.
			phone = new Phone (PlatformServices.Init (), new App ());
		}

		private View Find (string styleId) => phone.Visible ().Single (view => view.StyleId == styleId);

		private void Tap (string styleId) => phone.Tap (phone.Tappable ().Single (view => view.StyleId == styleId));

		private List<View> Cards () => phone.Tappable ().Where (view => view.StyleId == null).ToList ();

		private string LabelText (string styleId) => ((Label) Find (styleId)).Text;

		/// <summary>
		/// The game of the page on top, read from its private field, to know where each picture lies.
		/// </summary>
		private Jogo Jogo ()
		{
			// This climbs the base types because the fixed levels inherit jogo from JogoPage,
			// while the timed pages declare it themselves.
			for (var type = phone.Top.GetType (); ; type = type.BaseType) {
				var field = type.GetField ("jogo", BindingFlags.NonPublic | BindingFlags.Instance);
				if (field != null)
					return (Jogo) field.GetValue (phone.Top);
			}
		}

		private (Image, Image) Miss ()
		{
			var jogo = Jogo ();
			// Card 0 and the first card with a different picture: tapping them in turn is always a
			// miss.
			return (jogo.cartas [0], jogo.cartas.First (carta => jogo.figuras [jogo.cartas.IndexOf (carta)] != jogo.figuras [0]));
		}

		private void Win ()
		{
			var jogo = Jogo ();
			// Sorting by picture puts both cards of a picture side by side (princesa1, princesa1,
			// princesa2, princesa2), so every second tap completes a pair.
			foreach (var carta in jogo.cartas.OrderBy (carta => jogo.figuras [jogo.cartas.IndexOf (carta)]).ToList ())
				phone.Tap (carta);
		}

		[Fact]
		public void StartShowsTheMenuWithTilesAsTheStoredKeysSay ()
		{
			Start ("JOGO3x2");

			Assert.IsType<Menu> (phone.Top);
			Assert.Equal ("UNLOCKED", Find ("MenuItem3x2").ClassId);
			Assert.Equal ("LOCKED", Find ("MenuItem4x2").ClassId);
		}

		[Fact]
		public void TimedLevelCountsDownAndItsWinOpensJogo4x4 ()
		{
			Start ("JOGO4x3TIMER");
			Tap ("MenuItemTimer4x3");

			Assert.IsType<Jogo4x3Timer> (phone.Top);
			Assert.Equal (12, Cards ().Count);
			Assert.All (Cards (), card => Assert.Equal ("verso", card.ClassId));
			phone.Tick ();
			// The count is shown before it is lowered, so the first tick reads 60 and the second
			// 59.
			Assert.Equal ("60", LabelText ("LabelTimer"));
			phone.Tick ();
			Assert.Equal ("59", LabelText ("LabelTimer"));

			var (first, second) = Miss ();
			phone.Tap (first);
			phone.Tap (second);
			Assert.All (Cards (), card => Assert.Equal ("verso", card.ClassId));

			// A tap in the half second before the win pop-up does nothing.
			phone.Waiting = () => { phone.Waiting = null; phone.Tap (Cards () [0]); };
			// Waiting first fires on the last tap, inside the half-second delay; it clears itself
			// so the nested tap cannot fire it again.
			Win ();
			Assert.Equal (new JogoHelper ().GetWinMessage (), LabelText ("LabelMessage"));
			Assert.Equal ("ImageOK", Assert.Single (phone.Tappable ()).StyleId);
			phone.Tick ();
			// FindByName reaches the covered label, and 59 shows that the win stopped the clock.
			Assert.Equal ("59", ((Label) phone.Top.FindByName ("LabelTimer")).Text);

			Tap ("ImageOK");
			Assert.Equal ("UNLOCKED", SettingsHelper.ReadSettingsKey ("JOGO4x4"));
			Assert.IsType<Jogo4x4> (phone.Top);
		}

		[Fact]
		public void TimeRunningOutDealsAgainAndRestartsTheCount ()
		{
			Start ("JOGO4x3TIMER");
			Tap ("MenuItemTimer4x3");
			phone.Tap (Cards () [0]);

			// 61 ticks run a count of 60 down through 0; the tick that shows 0 also opens the
			// expired pop-up.
			for (int i = 0; i < 61; i++)
				phone.Tick ();
			Assert.Equal ("0", ((Label) phone.Top.FindByName ("LabelTimer")).Text);
			Assert.Equal (new JogoHelper ().GetExpiredMessage (), LabelText ("LabelMessage"));

			Tap ("ImageOK");
			Assert.Equal (12, Cards ().Count);
			Assert.All (Cards (), card => Assert.Equal ("verso", card.ClassId));
			phone.Tick ();
			Assert.Equal ("60", LabelText ("LabelTimer"));
		}

		[Fact]
		public void LevelChainUnlocksAndOpensTheNextLevel ()
		{
			Start ();
			Tap ("MenuItem2x2");
			var (first, second) = Miss ();

			// A card already face up is not the second of a pair.
			phone.Tap (first);
			// The repeat tap hits a face-up card, which ValidateCardClick skips, so first stays
			// the pending card.
			phone.Tap (first);
			Assert.NotEqual ("verso", first.ClassId);
			phone.Tap (second);
			Assert.Equal ("verso", first.ClassId);

			Win ();
			Tap ("ImageOK");
			Assert.Equal ("UNLOCKED", SettingsHelper.ReadSettingsKey ("JOGO3x2"));
			Assert.IsType<Jogo3x2> (phone.Top);
			Assert.Equal (6, Cards ().Count);

			// Back reaches the Menu, not the finished Jogo2x2, because that page removed itself
			// after the push.
			phone.Back ();
			Assert.IsType<Menu> (phone.Top);
			Assert.Equal ("UNLOCKED", Find ("MenuItem3x2").ClassId);
			Tap ("MenuItem4x2");
			Assert.IsType<Menu> (phone.Top);
		}

		[Fact]
		public void PurchasedTilesOpenOnlyWithThePurchase ()
		{
			Start ("JOGO5x4", "JOGO6x4", "JOGO6x4TIMER");
			var tiles = phone.Tappable ().Select (view => view.StyleId).ToList ();
			Assert.DoesNotContain ("MenuItemTimer5x4", tiles);
			Assert.DoesNotContain ("MenuItem6x4", tiles);
			Assert.DoesNotContain ("MenuItemTimer6x4", tiles);

			Tap ("MenuItem5x4");
			Win ();
			Tap ("ImageOK");
			// Without the purchase, Jogo5x4's next-level function returns null: the key is still
			// written, and then the page pops back to the Menu.
			Assert.Equal ("UNLOCKED", SettingsHelper.ReadSettingsKey ("JOGO5x4TIMER"));
			Assert.IsType<Menu> (phone.Top);

			SettingsHelper.WriteSettingsKey ("INAPPPURCHASE", "UNLOCKED");
			Restart ();
			Tap ("MenuItemTimer5x4");
			Assert.IsType<Jogo5x4Timer> (phone.Top);
			phone.Back ();
			Tap ("MenuItem6x4");
			Assert.IsType<Jogo6x4> (phone.Top);
			phone.Back ();
			Tap ("MenuItemTimer6x4");
			Assert.IsType<Jogo6x4Timer> (phone.Top);
			phone.Back ();

			// With the purchase, the win of Jogo5x4 opens Jogo5x4Timer.
			Tap ("MenuItem5x4");
			Win ();
			Tap ("ImageOK");
			Assert.IsType<Jogo5x4Timer> (phone.Top);
		}

		[Fact]
		public void ResetLocksTheMenuLevelsButNotThePurchasedOnes ()
		{
			Start (MenuKeys.Concat (new [] { "JOGO6x4" }).ToArray ());
			Tap ("MenuSettings");
			Tap ("ImageZerarFases");

			Assert.All (MenuKeys, key => Assert.Equal ("LOCKED", SettingsHelper.ReadSettingsKey (key)));
			Assert.Equal ("UNLOCKED", SettingsHelper.ReadSettingsKey ("JOGO6x4"));
			Assert.Contains ("Fases zeradas com sucesso!", Assert.Single (phone.Alerts));
			phone.Back ();
			Assert.All (new [] { "MenuItem3x2", "MenuItem4x2", "MenuItem4x3", "MenuItem4x4", "MenuItem5x4", "MenuItemTimer4x3", "MenuItemTimer4x4" },
				tile => Assert.Equal ("LOCKED", Find (tile).ClassId));
		}

		[Fact]
		public void SoundSwitchTurnsTheCardSoundOffAndOn ()
		{
			Start ();
			Tap ("MenuSettings");
			Tap ("ImageSound");
			Assert.Equal ("INACTIVED", SettingsHelper.ReadSettingsKey ("SOM"));
			phone.Back ();
			Tap ("MenuItem2x2");
			// PlayCount is static and grows across tests, so the check is made against this
			// reading, not against zero.
			var played = SoundPlayer.PlayCount;
			phone.Tap (Cards () [0]);
			// The level reads SOM when it is built, so a level opened after sound is switched off
			// plays nothing.
			Assert.Equal (played, SoundPlayer.PlayCount);

			phone.Back ();
			Tap ("MenuSettings");
			Tap ("ImageSound");
			Assert.Equal ("ACTIVED", SettingsHelper.ReadSettingsKey ("SOM"));
			phone.Back ();
			Tap ("MenuItem2x2");
			phone.Tap (Cards () [0]);
			// With sound switched back on, a freshly opened level plays the card sound once.
			Assert.Equal (played + 1, SoundPlayer.PlayCount);
		}
	}
}
