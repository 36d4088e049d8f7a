// Plays the phone's part: starts the game on the stand-in platform and reads commands from
// standard input. "tap N" taps the N-th tappable view, "back" is the back button, an empty line
// shows the page again, "quit" or the end of input ends it. The clock ticks once a second.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using com.zentavia.PrincessesMemoryGame;
using com.zentavia.PrincessesMemoryGame.Platform;

var platformServices = PlatformServices.Init ();
var phone = new Phone (platformServices, new App ());
phone.Waiting = Print;

var commands = new BlockingCollection<string> ();
_ = Task.Run (() => {
	string line;
	while ((line = Console.ReadLine ()) != null)
		commands.Add (line);
	commands.Add ("quit");
});

Print ();
var nextTick = DateTime.Now.AddSeconds (1);
while (true) {
	var wait = nextTick - DateTime.Now;
	if (!commands.TryTake (out var command, wait > TimeSpan.Zero ? wait : TimeSpan.Zero)) {
		phone.Tick ();
		nextTick = nextTick.AddSeconds (1);
		continue;
	}
	var words = command.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) {
	} else if (words [0] == "quit") {
		break;
	} else if (words [0] == "back") {
		phone.Back ();
	} else if (words [0] == "tap" && words.Length == 2 && int.TryParse (words [1], out var n) && n >= 1 && n <= phone.Tappable ().Count) {
		phone.Tap (phone.Tappable () [n - 1]);
	} else {
		Console.WriteLine ("Commands: tap N, back, an empty line, quit");
		continue;
	}
	Print ();
}

void Print ()
{
	Console.WriteLine ("== " + phone.Top.GetType ().Name + " ==");
	var n = 0;
	foreach (var view in phone.Visible ()) {
		if (view.GestureRecognizers.OfType<TapGestureRecognizer> ().Any ())
			Console.WriteLine ("  " + ++n + ". " + (view.StyleId ?? view.GetType ().Name) + " " + view.ClassId);
		if (view is Label label)
			Console.WriteLine ("  " + (label.StyleId ?? "Label") + ": " + label.Text);
	}
	foreach (var alert in phone.Alerts)
		Console.WriteLine ("  Alert " + alert);
	phone.Alerts.Clear ();
}
