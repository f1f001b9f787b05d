// Stand-in for the Unity engine's objects, components and transforms (not Unity's code): only the
// members that src/, the example and the tests call, doing the plain thing on the console host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>True while the object exists, as in <c>if (panel)</c>.</summary>
		public static implicit operator bool (Object o) => o is not null && !o.destroyed;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy (Object o)
		{
			if (o) Host.doomed.Add (o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add (transform);
			Host.objects.Add (this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			active = value;
			if (value) Host.Awaken (this);
		}

		public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

		public T AddComponent<T> () where T : Component, new ()
		{
			var component = new T { gameObject = this };
			components.Add (component);
			Host.Awaken (this);
			return component;
		}

		/// <summary>Calls the named method on every script of this object, as a button's click does.</summary>
		public void SendMessage (string methodName)
		{
			bool received = false;
			foreach (var script in components.OfType<MonoBehaviour> ().ToList ())
				received |= Host.Send (script, methodName);
			if (!received)
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find (string name) => Host.Active ().FirstOrDefault (g => g.name == name);
		public static GameObject FindWithTag (string tag) => FindGameObjectWithTag (tag);
		public static GameObject FindGameObjectWithTag (string tag) => Host.Active ().FirstOrDefault (g => g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag (string tag) => Host.Active ().Where (g => g.tag == tag).ToArray ();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the named method after that many seconds of scaled game time.</summary>
		public void Invoke (string methodName, float time) => Host.Schedule (this, methodName, time);

		/// <summary>Runs the named method up to its first yield now, the rest as its waits end.</summary>
		public void StartCoroutine (string methodName) => Host.Step (this, Host.Call (this, methodName) as System.Collections.IEnumerator);

		public static void print (object message) => Debug.Log (message);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	/// <summary>A child moves and turns with its parent. Scale is not kept.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		/// <summary>Setting it keeps the world position and rotation, as Unity's does.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 position
		{
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse (parent.rotation) * (value - parent.position) : value;
		}

		public Quaternion rotation
		{
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse (parent.rotation) * value : value;
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 forward => rotation * Vector3.forward;
		public Transform root => parent ? parent.root : this;

		/// <summary>Turns the forward axis to the target, keeping world up.</summary>
		public void LookAt (Transform target)
		{
			Vector3 to = target.position - position;
			float flat = Mathf.Sqrt (to.x * to.x + to.z * to.z);
			if (to.sqrMagnitude > 0)
				rotation = Quaternion.Euler (-Mathf.Atan2 (to.y, flat) * Mathf.Rad2Deg, Mathf.Atan2 (to.x, to.z) * Mathf.Rad2Deg, 0);
		}

		public Transform FindChild (string name) => children.Find (child => child.name == name);
	}
}
