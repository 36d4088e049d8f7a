// Stand-in for a phone's screen and UI thread. It shows the page on top of the app's
// NavigationPage, sending Disappearing and Appearing when that page changes, delivers taps, the
// back button and the clock's ticks, and keeps the alerts. The game's code runs on this one
// thread: each call returns once the work it started, awaited delays included, is done.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace com.zentavia.PrincessesMemoryGame.Platform
{
	public class Phone : SynchronizationContext
	{
		private readonly BlockingCollection<Action> queue = new BlockingCollection<Action> ();
		private readonly PlatformServices platformServices;
		private readonly NavigationPage navigationPage;
		private Page shown;
		private int operations;

		/// <summary>
		/// Called when a call has shown its first change and still waits for a delay to end.
		/// </summary>
		public Action Waiting;

		public List<string> Alerts { get; } = new List<string> ();

		public Phone (PlatformServices platformServices, Application app)
		{
			this.platformServices = platformServices;
			navigationPage = (NavigationPage) app.MainPage;
			MessagingCenter.Subscribe<Page, AlertArguments> (this, Page.AlertSignalName,
				(page, alert) => Alerts.Add (alert.Title + ": " + alert.Message + " [" + alert.Cancel + "]"));
			Run (() => { });
		}

		public Page Top => navigationPage.CurrentPage;

		/// <summary>
		/// The visible views of the top page in tree order, leaving out those that a later child of
		/// an AbsoluteLayout covers by filling it.
		/// </summary>
		public IEnumerable<View> Visible ()
		{
			return Top.Descendants ().OfType<View> ().Where (OnTop);
		}

		public List<View> Tappable ()
		{
			return Visible ().Where (view => view.GestureRecognizers.OfType<TapGestureRecognizer> ().Any ()).ToList ();
		}

		public void Tap (View view)
		{
			Run (() => {
				foreach (var tapGestureRecognizer in view.GestureRecognizers.OfType<TapGestureRecognizer> ().ToList ())
					tapGestureRecognizer.SendTapped (view);
			});
		}

		public void Back ()
		{
			Run (() => navigationPage.SendBackButtonPressed ());
		}

		public void Tick ()
		{
			Run (platformServices.Tick);
		}

		private void Run (Action action)
		{
			SetSynchronizationContext (this);
			action ();
			RunQueued ();
			if (operations > 0) {
				Waiting?.Invoke ();
				while (operations > 0)
					queue.Take () ();
				RunQueued ();
			}
		}

		private void RunQueued ()
		{
			while (queue.TryTake (out var action))
				action ();
			if (Top != shown) {
				shown?.SendDisappearing ();
				shown = Top;
				shown.IsPlatformEnabled = true;
				shown.SendAppearing ();
				RunQueued ();
			}
		}

		private static bool OnTop (Element element)
		{
			for (; element != null; element = element.Parent) {
				if (element is VisualElement visualElement && !visualElement.IsVisible)
					return false;
				if (element.Parent is AbsoluteLayout layout && layout.Children.Skip (layout.Children.IndexOf ((View) element) + 1)
					.Any (child => child.IsVisible && AbsoluteLayout.GetLayoutFlags (child) == AbsoluteLayoutFlags.All
						&& AbsoluteLayout.GetLayoutBounds (child) == new Rectangle (0, 0, 1, 1)))
					return false;
			}
			return true;
		}

		public override void Post (SendOrPostCallback callback, object state)
		{
			queue.Add (() => callback (state));
		}

		public override void OperationStarted ()
		{
			operations++;
		}

		public override void OperationCompleted ()
		{
			operations--;
		}
	}
}
