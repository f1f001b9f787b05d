// Stand-in for the rest of the Unity engine that the scripts call (not Unity's code): the animator,
// sound, renderers, time, saved settings, the application, the UI image, scene loading and the
// navigation agent. No clip, sound or mesh is real: the art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for the animator controller, an asset: it keeps the parameters and one current
	/// state. A bool set true enters the state of its name until it is set false; a trigger named
	/// "…Trigger" enters the state of the rest of its name for one clip, any other trigger a state
	/// that stays. Otherwise the state is "Movement". Each clip lasts 0.3 s of game time, well within
	/// an enemy's second between attacks, so a fighter that is hit can strike back.
	/// </summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		string state = "Movement";
		double stateEnds = double.PositiveInfinity;
		public bool applyRootMotion;

		public void SetInteger (string name, int value) => integers [name] = value;
		public int GetInteger (string name) => integers.GetValueOrDefault (name);
		public bool GetBool (string name) => bools.GetValueOrDefault (name);

		public void SetBool (string name, bool value)
		{
			bools [name] = value;
			if (value)
				Enter (name, double.PositiveInfinity);
			else if (GetCurrentAnimatorStateInfo (0).IsName (name))
				Enter ("Movement", double.PositiveInfinity);
		}

		public void SetTrigger (string name)
		{
			if (name.EndsWith ("Trigger"))
				Enter (name.Substring (0, name.Length - "Trigger".Length), Host.time + .3);
			else
				Enter (name, double.PositiveInfinity);
		}

		void Enter (string name, double ends)
		{
			state = name;
			stateEnds = ends;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			if (Host.time >= stateEnds)
				Enter ("Movement", double.PositiveInfinity);
			return new AnimatorStateInfo (state);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string state;
		internal AnimatorStateInfo (string state) => this.state = state;
		public bool IsName (string name) => state == name;
		/// <summary>Each state is tagged with its name and "Tag", as "HitTag".</summary>
		public bool IsTag (string tag) => state + "Tag" == tag;
	}

	/// <summary>Each clip is a short sound of 0.5 s of real time.</summary>
	public class AudioSource : Behaviour
	{
		double playingUntil = -1;
		public void Play () => playingUntil = Host.realTime + 0.5;
		public bool isPlaying => Host.realTime < playingUntil;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public static class Time
	{
		/// <summary>0.02 in FixedUpdate; in Update the frame's 0.02 s of real time, scaled.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float time => (float) Host.time;
	}

	/// <summary>Kept for the life of the process.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int> ();
		public static bool HasKey (string key) => values.ContainsKey (key);
		public static int GetInt (string key) => values.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => values [key] = value;
	}

	public static class Application
	{
		/// <summary>Ends the host's run.</summary>
		public static void Quit () => Host.quit = true;

		/// <summary>There is no browser: the address is printed.</summary>
		public static void OpenURL (string url) => Debug.Log ("OpenURL " + url);
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log (object message) => Host.Log (message?.ToString () ?? "Null");

		/// <summary>Draws only in an editor: nothing here.</summary>
		public static void DrawRay (Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Mathf.Clamp (value, 0, 1); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadScene (string sceneName) => Host.sceneToLoad = sceneName;
		public static Scene GetActiveScene () => new Scene { name = Host.sceneName };
	}
}

namespace UnityEngine.AI
{
	/// <summary>There is no mesh to path over: the agent walks straight to its destination each frame.</summary>
	public class NavMeshAgent : Behaviour
	{
		Vector3? destination;
		public bool isStopped;
		public float speed = 3.5f;
		public float stoppingDistance;

		public bool SetDestination (Vector3 target)
		{
			destination = target;
			return true;
		}

		void Update ()
		{
			if (isStopped || destination == null)
				return;
			Vector3 way = destination.Value - transform.position;
			float step = System.Math.Min (speed * Time.deltaTime, way.magnitude - stoppingDistance);
			if (step > 0)
				transform.position = transform.position + way.normalized * step;
		}
	}
}
