// The console host: starts at "Main Menu" (or the scene named as the argument) and reads lines from
// standard input: "<object> <method>" presses a button, "walk <x> <z>" moves the joystick,
// "wait <seconds>" lets that long pass, "quit" ends. A status line follows each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register ();
Host.Start (args.Length > 0 ? string.Join (" ", args) : "Main Menu");
Console.WriteLine (Scenes.Status ());
string line;
while (!Host.quit && (line = Console.ReadLine ()) != null) {
	string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	if (words [0] == "quit")
		break;
	if (words [0] == "wait" && words.Length == 2)
		Host.Run (float.Parse (words [1]));
	else if (words [0] == "walk" && words.Length == 3)
		Scenes.Walk (float.Parse (words [1]), float.Parse (words [2]));
	else if (words.Length > 1)
		Scenes.Press (string.Join (" ", words.SkipLast (1)), words [^1]);
	else
		Console.WriteLine ("Type <object> <method>, walk <x> <z>, wait <seconds> or quit.");
	Host.Flush ();
	Console.WriteLine (Scenes.Status ());
}
Host.Flush ();
