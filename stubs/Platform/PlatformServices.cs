// Stand-in for a phone platform's start-up (Forms.Init in the Android or iOS project): the
// services Xamarin.Forms asks of the platform, the system resources that Application needs and
// the game's sound player. Its timers run when Tick() is called, once for each second that
// passes. Members that nothing here calls throw NotImplementedException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace com.zentavia.PrincessesMemoryGame.Platform
{
	public class PlatformServices : IPlatformServices
	{
		private readonly List<Func<bool>> timers = new List<Func<bool>> ();

		public static PlatformServices Init ()
		{
			var platformServices = new PlatformServices ();
			Device.PlatformServices = platformServices;
			DependencyService.RegisterSingleton<ISystemResourcesProvider> (new SystemResourcesProvider ());
			DependencyService.RegisterSingleton<ISoundPlayer> (new SoundPlayer ());
			return platformServices;
		}

		/// <summary>
		/// Calls every running timer once; a timer that returns false is stopped.
		/// </summary>
		public void Tick ()
		{
			foreach (var timer in timers.ToList ())
				if (!timer ())
					timers.Remove (timer);
		}

		public void StartTimer (TimeSpan interval, Func<bool> callback)
		{
			timers.Add (callback);
		}

		public void BeginInvokeOnMainThread (Action action)
		{
			action ();
		}

		public Assembly[] GetAssemblies ()
		{
			return AppDomain.CurrentDomain.GetAssemblies ();
		}

		public bool IsInvokeRequired => throw new NotImplementedException ();
		public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
		public string RuntimePlatform => throw new NotImplementedException ();
		public Ticker CreateTicker () => throw new NotImplementedException ();
		public string GetHash (string input) => throw new NotImplementedException ();
		public string GetMD5Hash (string input) => throw new NotImplementedException ();
		public double GetNamedSize (NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotImplementedException ();
		public Color GetNamedColor (string name) => throw new NotImplementedException ();
		public Task<Stream> GetStreamAsync (Uri uri, CancellationToken cancellationToken) => throw new NotImplementedException ();
		public IIsolatedStorageFile GetUserStoreForApplication () => throw new NotImplementedException ();
		public void OpenUriAction (Uri uri) => throw new NotImplementedException ();
		public void QuitApplication () => throw new NotImplementedException ();
		public SizeRequest GetNativeSize (VisualElement view, double widthConstraint, double heightConstraint) => throw new NotImplementedException ();

		private class SystemResourcesProvider : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources ()
			{
				return new ResourceDictionary ();
			}
		}
	}
}
