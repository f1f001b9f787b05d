// Stand-in for the Unity engine's player loop and scene loading (not a Unity API): the console
// host registers a builder for each scene and runs frames of 0.02 s of real time. Each frame: Start
// for new scripts; fixed steps of 0.02 s of scaled time (FixedUpdate, then trigger contacts);
// Update; due Invokes and coroutines; then destroys and a pending scene load. Messages are found by
// name, private methods included. An exception in a script is printed and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		const float FrameTime = 0.02f;

		class Pending
		{
			public MonoBehaviour owner;
			public double due;
			public string method;
			public IEnumerator routine;
		}

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly HashSet<Object> doomed = new HashSet<Object> ();
		static readonly List<Pending> pending = new List<Pending> ();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static bool building;
		static double fixedTime;
		static string lastLine;
		static int repeats;
		internal static double time, realTime;
		internal static string sceneName, sceneToLoad;

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>The exceptions scripts threw since the last Start.</summary>
		public static readonly List<Exception> errors = new List<Exception> ();
		public static TextWriter output = Console.Out;

		public static void Register (string scene, Action build) => builders [scene] = build;

		/// <summary>Starts afresh in the scene: time 0 at scale 1, its objects built, then Awake and Start.</summary>
		public static void Start (string scene)
		{
			time = realTime = fixedTime = 0;
			Time.timeScale = 1;
			quit = false;
			errors.Clear ();
			Load (scene);
		}

		static void Load (string scene)
		{
			foreach (GameObject g in objects.ToList ())
				Forget (g);
			objects.Clear ();
			pending.Clear ();
			touching.Clear ();
			sceneName = scene;
			sceneToLoad = null;
			building = true;
			builders [scene] ();
			building = false;
			foreach (GameObject g in objects.ToList ())
				Awaken (g);
			StartNew ();
		}

		static void StartNew ()
		{
			foreach (Behaviour b in Scripts ().Where (b => !b.started)) {
				b.started = true;
				Send (b, "Start");
			}
		}

		/// <summary>Sends Awake to the scripts of the object and its children once they are first active.</summary>
		internal static void Awaken (GameObject g)
		{
			if (building || !g.activeInHierarchy)
				return;
			foreach (Behaviour b in g.components.OfType<Behaviour> ().ToList ().Where (b => !b.awoken)) {
				b.awoken = true;
				Send (b, "Awake");
			}
			foreach (Transform child in g.transform.children.ToList ())
				Awaken (child.gameObject);
		}

		internal static IEnumerable<GameObject> Active () => objects.Where (g => !g.destroyed && g.activeInHierarchy);

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds / FrameTime) && !quit; i++)
				Frame ();
		}

		public static void Frame ()
		{
			StartNew ();
			realTime += FrameTime;
			time += FrameTime * Time.timeScale;
			while (fixedTime + FrameTime <= time + 1e-6) {
				fixedTime += FrameTime;
				Time.deltaTime = FrameTime;
				SendAll ("FixedUpdate");
				Contacts ();
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			SendAll ("Update");
			// A margin for the rounding of the float steps, far below one frame.
			foreach (Pending p in pending.Where (p => p.due <= time + 1e-4).OrderBy (p => p.due).ToList ()) {
				if (!pending.Remove (p))
					continue;
				if (p.routine != null)
					Step (p.owner, p.routine);
				else
					Send (p.owner, p.method);
			}
			foreach (Object o in doomed.ToList ())
				Forget (o);
			doomed.Clear ();
			if (sceneToLoad != null)
				Load (sceneToLoad);
		}

		static List<Behaviour> Scripts () => Active ().SelectMany (g => g.components.OfType<Behaviour> ()).Where (b => b.enabled).ToList ();

		static void SendAll (string message)
		{
			foreach (Behaviour b in Scripts ().Where (b => b.started))
				if (b && b.gameObject.activeInHierarchy && b.enabled)
					Send (b, message);
		}

		/// <summary>On the fixed step where two colliders of different roots, one a trigger, start to overlap.</summary>
		static void Contacts ()
		{
			var colliders = Physics.Colliders ().ToList ();
			var boxes = colliders.Select (c => c.bounds).ToList ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					if ((a.isTrigger || b.isTrigger) && a.transform.root != b.transform.root && boxes [i].Intersects (boxes [j]) && now.Add ((a, b)) && !touching.Contains ((a, b))) {
						foreach (MonoBehaviour script in a.gameObject.components.OfType<MonoBehaviour> ().ToList ())
							Send (script, "OnTriggerEnter", b);
						foreach (MonoBehaviour script in b.gameObject.components.OfType<MonoBehaviour> ().ToList ())
							Send (script, "OnTriggerEnter", a);
					}
				}
			touching = now;
		}

		/// <summary>A destroyed GameObject takes its children and all their pending calls with it.</summary>
		static void Forget (Object o)
		{
			o.destroyed = true;
			if (o is GameObject g) {
				objects.Remove (g);
				g.transform.parent?.children.Remove (g.transform);
				foreach (Transform child in g.transform.children.ToList ())
					Forget (child.gameObject);
				foreach (Component c in g.components)
					c.destroyed = true;
			} else if (o is Component c)
				c.gameObject.components.Remove (c);
			pending.RemoveAll (p => p.owner.destroyed);
		}

		internal static void Schedule (MonoBehaviour owner, string method, float seconds) =>
			pending.Add (new Pending { owner = owner, method = method, due = time + seconds });

		/// <summary>Runs a coroutine to its next yield; a WaitForSeconds resumes it that much later, anything else next frame.</summary>
		internal static void Step (MonoBehaviour owner, IEnumerator routine)
		{
			try {
				if (routine == null || !routine.MoveNext ())
					return;
			} catch (Exception e) {
				Report (e);
				return;
			}
			float wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
			pending.Add (new Pending { owner = owner, routine = routine, due = time + wait });
		}

		static readonly object missing = new object ();

		/// <summary>Calls the script's method of that name if it has one; false if it has none.</summary>
		internal static bool Send (Component script, string message, params object[] args) => Call (script, message, args) != missing;

		internal static object Call (Component script, string message, params object[] args)
		{
			MethodInfo m = script.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args.Select (a => a is Collider ? typeof (Collider) : a.GetType ()).ToArray (), null);
			if (m == null)
				return missing;
			try {
				return m.Invoke (script, args);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
				return null;
			}
		}

		static void Report (Exception e)
		{
			errors.Add (e);
			Log (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace?.Split ('\n').FirstOrDefault ()?.Trim ());
		}

		/// <summary>Prints a line; repeats of one line in a row are collapsed into one with a count.</summary>
		internal static void Log (string line)
		{
			if (line == lastLine) {
				repeats++;
				return;
			}
			Flush ();
			lastLine = line;
			repeats = 1;
		}

		public static void Flush ()
		{
			if (lastLine != null)
				output.WriteLine (repeats > 1 ? lastLine + "  (x" + repeats + ")" : lastLine);
			lastLine = null;
		}
	}
}
