/*
 * Builds the game's start screen. Each board-size image shows an unlocked or locked picture,
 * chosen by the string stored under its settings key. A tap opens the matching game page only if
 * that key reads "UNLOCKED" at the moment of the tap. Each image's ClassId records the lock state
 * it currently shows, so OnAppearing can swap only the images whose stored key has since become
 * unlocked, and ZerarFases can write keys back to locked while resetting pictures and ClassIds.
 * The 5x4 timer and 6x4 timer pictures, and the tap handlers for those two and for 6x4, are only
 * set up when INAPPPURCHASE reads "UNLOCKED".
 */
using System;

using Xamarin.Forms;
using Plugin.Settings;

namespace com.zentavia.PrincessesMemoryGame
{
	public partial class Menu : ContentPage
	{
		/// <summary>
		/// Helper instance owned by this page; the constructor uses it once for ad setup on
		/// GridCartas.
		/// </summary>
		JogoHelper jogoHelper = new JogoHelper ();

		#region Constructors

		/// <summary>
		/// Everything here runs once per Menu instance. Lock pictures reflect the settings at
		/// construction time, and only OnAppearing or ZerarFases change them afterwards.
		/// </summary>
		public Menu ()
		{
			InitializeComponent ();

			//BACKGROUND IMAGE
			ImageBackground.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.background.png");
			// The page's GridCartas layout and the two 3 arguments are passed as they stand to
			// JogoHelper.InitializeAdMob.
			jogoHelper.InitializeAdMob (GridCartas, 3, 3);

			//TITLE IMAGE
			MenuTitle.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.logotipo.png");

			//MENU ITENS
			var tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			// The 2x2 item has no settings key, so it always navigates.
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				// Taps whose sender is not an Image are ignored.
				if (sender is Image) {
					await Navigation.PushAsync (new Jogo2x2 ());
				}
			};

			// The first recognizer must be added to MenuItem2x2 before the variable is reassigned
			// at the next step; otherwise the next handler would be attached instead.
			MenuItem2x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem2x2.png");
			MenuItem2x2.GestureRecognizers.Add (tapGestureRecognizerMenuItem);

			// The same local variable is reused for each item. Each handler is attached before the
			// variable is replaced, so every image keeps its own recognizer.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				// The key is read again on every tap rather than taken from ClassId. A reset
				// through ZerarFases therefore blocks navigation at once, even if the picture were
				// stale.
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO3x2") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo3x2 ());
				}
			};

			// ClassId is set to exactly "LOCKED" or "UNLOCKED" because OnAppearing compares
			// against "LOCKED". Any other value would stop a later unlock from showing.
			if (SettingsHelper.ReadSettingsKey ("JOGO3x2") == "UNLOCKED") {
				MenuItem3x2.ClassId = "UNLOCKED";
				MenuItem3x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem3x2.png");
			} else {
				MenuItem3x2.ClassId = "LOCKED";
				MenuItem3x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem3x2Locked.png");
			}
			// The recognizer is attached even when locked; the tap handler itself refuses to
			// navigate until the key reads "UNLOCKED".
			MenuItem3x2.GestureRecognizers.Add (tapGestureRecognizerMenuItem);


			// Same pattern for 4x2, gated on key JOGO4x2.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO4x2") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo4x2 ());
				}
			};

			if (SettingsHelper.ReadSettingsKey ("JOGO4x2") == "UNLOCKED") {
				MenuItem4x2.ClassId = "UNLOCKED";
				MenuItem4x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x2.png");
			} else {
				MenuItem4x2.ClassId = "LOCKED";
				MenuItem4x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x2Locked.png");
			}
			MenuItem4x2.GestureRecognizers.Add (tapGestureRecognizerMenuItem);
		
			// Same pattern for 4x3, gated on key JOGO4x3.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO4x3") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo4x3 ());
				}
			};

			if (SettingsHelper.ReadSettingsKey ("JOGO4x3") == "UNLOCKED") {
				MenuItem4x3.ClassId = "UNLOCKED";
				MenuItem4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x3.png");
			} else {
				MenuItem4x3.ClassId = "LOCKED";
				MenuItem4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x3Locked.png");
			}
			MenuItem4x3.GestureRecognizers.Add (tapGestureRecognizerMenuItem);

			// Same pattern for 4x4, gated on key JOGO4x4.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO4x4") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo4x4 ());
				}
			};

			if (SettingsHelper.ReadSettingsKey ("JOGO4x4") == "UNLOCKED") {
				MenuItem4x4.ClassId = "UNLOCKED";
				MenuItem4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x4.png");
			} else {
				MenuItem4x4.ClassId = "LOCKED";
				MenuItem4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x4Locked.png");
			}
			MenuItem4x4.GestureRecognizers.Add (tapGestureRecognizerMenuItem);

			// Same pattern for 5x4, gated on key JOGO5x4.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO5x4") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo5x4 ());
				}
			};

			if (SettingsHelper.ReadSettingsKey ("JOGO5x4") == "UNLOCKED") {
				MenuItem5x4.ClassId = "UNLOCKED";
				MenuItem5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem5x4.png");
			} else {
				MenuItem5x4.ClassId = "LOCKED";
				MenuItem5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem5x4Locked.png");
			}
			MenuItem5x4.GestureRecognizers.Add (tapGestureRecognizerMenuItem);

			// The 6x4 picture and ClassId are set regardless of purchase state, but its tap
			// handler is only added inside the INAPPPURCHASE block below. Without that purchase,
			// tapping it does nothing.
			if (SettingsHelper.ReadSettingsKey ("JOGO6x4") == "UNLOCKED") {
				MenuItem6x4.ClassId = "UNLOCKED";
				MenuItem6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem6x4.png");
			} else {
				MenuItem6x4.ClassId = "LOCKED";
				MenuItem6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem6x4Locked.png");
			}

			// Timer variants follow the same pattern with keys ending in TIMER, here JOGO4x3TIMER.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO4x3TIMER") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo4x3Timer ());
				}
			};

			if (SettingsHelper.ReadSettingsKey ("JOGO4x3TIMER") == "UNLOCKED") {
				MenuItemTimer4x3.ClassId = "UNLOCKED";
				MenuItemTimer4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x3.png");
			} else {
				MenuItemTimer4x3.ClassId = "LOCKED";
				MenuItemTimer4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x3Locked.png");
			}
			MenuItemTimer4x3.GestureRecognizers.Add (tapGestureRecognizerMenuItem);


			// Same pattern for the 4x4 timer item, gated on JOGO4x4TIMER.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO4x4TIMER") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo4x4Timer ());
				}
			};

			if (SettingsHelper.ReadSettingsKey ("JOGO4x4TIMER") == "UNLOCKED") {
				MenuItemTimer4x4.ClassId = "UNLOCKED";
				MenuItemTimer4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x4.png");
			} else {
				MenuItemTimer4x4.ClassId = "LOCKED";
				MenuItemTimer4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x4Locked.png");
			}
			MenuItemTimer4x4.GestureRecognizers.Add (tapGestureRecognizerMenuItem);


			// This recognizer is created unconditionally but only attached inside the purchase
			// block. When INAPPPURCHASE is not "UNLOCKED" it is never added to any view.
			tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
			tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
				if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO5x4TIMER") == "UNLOCKED") {
					await Navigation.PushAsync (new Jogo5x4Timer ());
				}
			};
			// Only when this key reads "UNLOCKED" do the 5x4 timer, 6x4 and 6x4 timer items get
			// handlers, and the two timer items get pictures and ClassIds. Otherwise those views
			// keep whatever the XAML gave them.
			if (SettingsHelper.ReadSettingsKey ("INAPPPURCHASE") == "UNLOCKED") {
				if (SettingsHelper.ReadSettingsKey ("JOGO5x4TIMER") == "UNLOCKED") {
					MenuItemTimer5x4.ClassId = "UNLOCKED";
					MenuItemTimer5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer5x4.png");
				} else {
					MenuItemTimer5x4.ClassId = "LOCKED";
					MenuItemTimer5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer5x4Locked.png");
				}
				MenuItemTimer5x4.GestureRecognizers.Add (tapGestureRecognizerMenuItem);


				// Handler for the 6x4 item, whose picture was already chosen above outside this
				// block.
				tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
				tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
					if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO6x4") == "UNLOCKED") {
						await Navigation.PushAsync (new Jogo6x4 ());
					}
				};
				MenuItem6x4.GestureRecognizers.Add (tapGestureRecognizerMenuItem);

				tapGestureRecognizerMenuItem = new TapGestureRecognizer ();
				tapGestureRecognizerMenuItem.Tapped += async (sender, e) => {
					if (sender is Image && SettingsHelper.ReadSettingsKey ("JOGO6x4TIMER") == "UNLOCKED") {
						await Navigation.PushAsync (new Jogo6x4Timer ());
					}
				};

				// Like the other items, the 6x4 timer picture and ClassId follow JOGO6x4TIMER as
				// read now.
				if (SettingsHelper.ReadSettingsKey ("JOGO6x4TIMER") == "UNLOCKED") {
					MenuItemTimer6x4.ClassId = "UNLOCKED";
					MenuItemTimer6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer6x4.png");
				} else {
					MenuItemTimer6x4.ClassId = "LOCKED";
					MenuItemTimer6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer6x4Locked.png");
				}
				MenuItemTimer6x4.GestureRecognizers.Add (tapGestureRecognizerMenuItem);

			}

			//SETTINGS ITEM'S
			var tapGestureRecognizerZerarFases = new TapGestureRecognizer ();
			// ZerarFases runs on any tap of a view holding this recognizer, with no check of the
			// sender type.
			tapGestureRecognizerZerarFases.Tapped += (sender, e) => {
				ZerarFases ();
			};

			var tapGestureRecognizerSettings = new TapGestureRecognizer ();
			// The reset recognizer is handed to the Settings page instead of being attached here,
			// so the reset is reached through that page while this Menu instance stays underneath
			// on the navigation stack.
			tapGestureRecognizerSettings.Tapped += (sender, e) => {
				if (sender is Image) {
					Navigation.PushAsync (new Settings (tapGestureRecognizerZerarFases));
				}
			};
			// Only the settings image gets the navigation recognizer.
			MenuSettings.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.settings.png");
			MenuSettings.GestureRecognizers.Add (tapGestureRecognizerSettings);




		}

		/// <summary>
		/// Relocks all stages except 2x2, which has no key, by writing "LOCKED" to each key. It
		/// also puts every affected image back to its locked picture and ClassId "LOCKED", so the
		/// stored state, the picture and OnAppearing's cached state stay in step.
		/// </summary>
		private void ZerarFases(){
			// Settings keys are written first; the tap handlers read these directly, so navigation
			// is blocked from here on.
			SettingsHelper.WriteSettingsKey ("JOGO3x2", "LOCKED");
			SettingsHelper.WriteSettingsKey ("JOGO4x2", "LOCKED");
			SettingsHelper.WriteSettingsKey ("JOGO4x3", "LOCKED");
			SettingsHelper.WriteSettingsKey ("JOGO4x4", "LOCKED");
			SettingsHelper.WriteSettingsKey ("JOGO5x4", "LOCKED");
			SettingsHelper.WriteSettingsKey ("JOGO4x3TIMER", "LOCKED");
			SettingsHelper.WriteSettingsKey ("JOGO4x4TIMER", "LOCKED");

			// The pictures must be swapped by hand, because OnAppearing only moves images from
			// locked to unlocked, never back.
			MenuItem3x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem3x2Locked.png");
			MenuItem4x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x2Locked.png");
			MenuItem4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x3Locked.png");
			MenuItem4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x4Locked.png");
			MenuItem5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem5x4Locked.png");
			MenuItemTimer4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x3Locked.png");
			MenuItemTimer4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x4Locked.png");

			// ClassId must return to "LOCKED", or OnAppearing would never show the unlocked
			// picture again after a later unlock.
			MenuItem3x2.ClassId = "LOCKED";
			MenuItem4x2.ClassId = "LOCKED";
			MenuItem4x3.ClassId = "LOCKED";
			MenuItem4x4.ClassId = "LOCKED";
			MenuItem5x4.ClassId = "LOCKED";
			MenuItemTimer4x3.ClassId = "LOCKED";
			MenuItemTimer4x4.ClassId = "LOCKED";
		
			// The purchase-only stages, including JOGO6x4, are reset only when INAPPPURCHASE reads
			// "UNLOCKED". Without it, those keys keep their stored values.
			if (SettingsHelper.ReadSettingsKey ("INAPPPURCHASE") == "UNLOCKED") {
				SettingsHelper.WriteSettingsKey ("JOGO5x4TIMER", "LOCKED");
				SettingsHelper.WriteSettingsKey ("JOGO6x4", "LOCKED");
				SettingsHelper.WriteSettingsKey ("JOGO6x4TIMER", "LOCKED");

				MenuItemTimer5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer5x4Locked.png");
				MenuItem6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem6x4Locked.png");
				MenuItemTimer6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer6x4Locked.png");

				MenuItemTimer5x4.ClassId = "LOCKED";
				MenuItem6x4.ClassId = "LOCKED";
				MenuItemTimer6x4.ClassId = "LOCKED";
			}
			// Shows a confirmation alert. The returned Task is not awaited, so the method returns
			// before the user dismisses it.
			DisplayAlert ("Princesses Memory Game", "Fases zeradas com sucesso!", "Continuar");
		}

		#endregion
		#region Methods
		/// <summary>
		/// Runs each time the menu becomes visible, for example after popping back from a game
		/// page, and picks up keys that became "UNLOCKED" since the last check. Each item changes
		/// only when its ClassId is "LOCKED" and its key reads "UNLOCKED". Example: ClassId
		/// "LOCKED" and JOGO3x2 "UNLOCKED" gives the full picture and ClassId "UNLOCKED". An item
		/// whose key went back to locked is left alone here; ZerarFases handles that direction.
		/// </summary>
		protected override void OnAppearing (){
			
			// The ClassId check skips the settings read and the image reload for items already
			// showing as unlocked.
			if (MenuItem3x2.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO3x2") == "UNLOCKED") {
				MenuItem3x2.ClassId = "UNLOCKED";
				MenuItem3x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem3x2.png");
			}
			if (MenuItem4x2.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO4x2") == "UNLOCKED") {
				MenuItem4x2.ClassId = "UNLOCKED";
				MenuItem4x2.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x2.png");
			}

			if (MenuItem4x3.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO4x3") == "UNLOCKED") {
				MenuItem4x3.ClassId = "UNLOCKED";
				MenuItem4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x3.png");
			}

			if (MenuItem4x4.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO4x4") == "UNLOCKED") {
				MenuItem4x4.ClassId = "UNLOCKED";
				MenuItem4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem4x4.png");
			}

			if (MenuItem5x4.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO5x4") == "UNLOCKED") {
				MenuItem5x4.ClassId = "UNLOCKED";
				MenuItem5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem5x4.png");
			}

			if (MenuItemTimer4x3.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO4x3TIMER") == "UNLOCKED") {
				MenuItemTimer4x3.ClassId = "UNLOCKED";
				MenuItemTimer4x3.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x3.png");
			}

			if (MenuItemTimer4x4.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO4x4TIMER") == "UNLOCKED") {
				MenuItemTimer4x4.ClassId = "UNLOCKED";
				MenuItemTimer4x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer4x4.png");
			}

			// Purchase-only items are refreshed only under the same INAPPPURCHASE condition the
			// constructor used to set them up.
			if (SettingsHelper.ReadSettingsKey ("INAPPPURCHASE") == "UNLOCKED") {
				if (MenuItemTimer5x4.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO5x4TIMER") == "UNLOCKED") {
					MenuItemTimer5x4.ClassId = "UNLOCKED";
					MenuItemTimer5x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer5x4.png");
				}

				if (MenuItem6x4.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO6x4") == "UNLOCKED") {
					MenuItem6x4.ClassId = "UNLOCKED";
					MenuItem6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItem6x4.png");
				}

				if (MenuItemTimer6x4.ClassId == "LOCKED" && SettingsHelper.ReadSettingsKey ("JOGO6x4TIMER") == "UNLOCKED") {
					MenuItemTimer6x4.ClassId = "UNLOCKED";
					MenuItemTimer6x4.Source = ImageSource.FromResource ("PrincessesMemoryGame.Images.Default.menuItemTimer6x4.png");
				}
			}
		}
		#endregion
	}
}
