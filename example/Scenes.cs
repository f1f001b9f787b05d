// The host's part: builds the objects of each scene as Unity's scene files would hold them (those
// files are not written here), and takes the presses and the joystick. The art is a blank
// placeholder: fighters are boxes, with no clip to move a limb.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	static readonly string[] panels = { "ExitPanel", "PausePanel", "WonPanel", "LostPanel", "Arrow", "GameStartText", "GameStartText1" };

	public static void Register ()
	{
		Host.Register ("Main Menu", MainMenu);
		Host.Register ("Level2", Level2);
		Host.Register ("Level1", Level1);
	}

	static void MainMenu ()
	{
		Canvas ("ExitPanel");
	}

	/// <summary>
	/// The arcade level. Unity leaves the order of the scripts' updates open, and these scripts rely
	/// on one: the section triggers show the arrow before the canvas looks it up by name, and the
	/// enemies' FixedUpdate resets the time scale before the player's slows it. So they come first.
	/// </summary>
	static void Level2 ()
	{
		GameObject arrow = Inactive (Make ("Arrow", null, new Vector3 (0, 2, 6)));
		var groups = new GameObject[2][];
		var containers = new GameObject[2][];
		for (int section = 1; section <= 2; section++) {
			GameObject trigger = Make ("SectionTrigger" + section, null, new Vector3 (0, 1, 10 * section - 2));
			var box = trigger.AddComponent<BoxCollider> ();
			box.isTrigger = true;
			box.size = new Vector3 (8, 2, 1);
			trigger.AddComponent<CheckSectionCollision> ().arrow = arrow;
			Make ("Tar" + section, null, trigger.transform.position);
			// The containers before the trigger, and the enemies that wait beyond it.
			groups [section - 1] = new GameObject[3];
			containers [section - 1] = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				containers [section - 1] [i] = Make ("Container " + section + "." + (i + 1), null, new Vector3 (2 * i - 2, 0, 10 * section - 3));
				groups [section - 1] [i] = Inactive (Enemy ("Enemy " + (section + 1) + "." + (i + 1), new Vector3 (i - 1, 0, 10 * section + 2 + i)));
			}
		}
		Enemy ("Enemy 1", new Vector3 (-1, 0, 4));
		Enemy ("Enemy 2", new Vector3 (1, 0, 5));

		GameObject player = Fighter ("Player", "Player", Vector3.zero, 0);
		HitBoxes (player.AddComponent<Fighter> ());
		Joystick (player);

		CanvasController canvas = LevelCanvas ("GameStartText1");
		canvas.NumberOfEnemies = 8;
		canvas.enemyGroup1 = groups [0];
		canvas.enemyGroup2 = groups [1];
		canvas.containsers1 = containers [0];
		canvas.containsers2 = containers [1];
	}

	/// <summary>The one-on-one level: the player's limbs meet the enemy's hit zones, which are triggers.</summary>
	static void Level1 ()
	{
		GameObject player = Make ("Player");
		player.tag = "Player";
		player.AddComponent<Animator> ();
		player.AddComponent<AnimationController> ();
		foreach (string limb in new[] { "RightHand", "LeftHand", "RightLeg", "LeftLeg" })
			Box (player, limb, new Vector3 (limb.StartsWith ("Right") ? .2f : -.2f, limb.EndsWith ("Hand") ? 1.4f : .5f, .4f), Vector3.one * .1f);

		GameObject enemy = Make ("Enemy", null, new Vector3 (0, 0, 2));
		enemy.tag = "Enemy";
		enemy.transform.rotation = Quaternion.Euler (0, 180, 0);
		enemy.AddComponent<Animator> ();
		enemy.AddComponent<AudioSource> ();
		enemy.AddComponent<EnemyAnimationAI> ();
		foreach (string zone in new[] { "Front", "Back" }) {
			BoxCollider box = Box (enemy, zone, new Vector3 (0, 1, zone == "Back" ? -.4f : .2f), new Vector3 (.6f, 1.8f, .2f));
			box.isTrigger = true;
			box.gameObject.AddComponent<EnemyHitCollider> ().HitPointName = zone;
		}
		Make ("SecondPos", null, new Vector3 (0, 0, 3));
		Joystick (player);

		var actions = LevelCanvas ("GameStartText").gameObject.AddComponent<ActionReactionAnim> ();
		actions.player = player;
		actions.enemy = new[] { enemy };
	}

	static GameObject Make (string name, Transform parent = null, Vector3 position = default)
	{
		var made = new GameObject (name);
		made.transform.parent = parent;
		made.transform.localPosition = position;
		return made;
	}

	static GameObject Inactive (GameObject made)
	{
		made.SetActive (false);
		return made;
	}

	static BoxCollider Box (GameObject owner, string name, Vector3 position, Vector3 size)
	{
		var box = Make (name, owner.transform, position).AddComponent<BoxCollider> ();
		box.size = size;
		return box;
	}

	static CanvasController Canvas (params string[] children)
	{
		GameObject canvas = Make ("Canvas");
		canvas.AddComponent<AudioSource> ();
		foreach (string child in children)
			Make (child, canvas.transform);
		return canvas.AddComponent<CanvasController> ();
	}

	static CanvasController LevelCanvas (string startText)
	{
		CanvasController canvas = Canvas (startText, "PausePanel", "WonPanel", "LostPanel");
		Make ("Player1Life (1)", canvas.transform).AddComponent<Image> ();
		Make ("Player2Life (1)", canvas.transform).AddComponent<Image> ();
		return canvas;
	}

	static void Joystick (GameObject player)
	{
		Make ("playerjoystick").AddComponent<EasyJoystick> ().target = player.transform;
	}

	/// <summary>An arcade fighter facing along the yaw, with the "Head" and "Body" zones that attacks look for.</summary>
	static GameObject Fighter (string name, string tag, Vector3 position, float yaw)
	{
		GameObject fighter = Make (name, null, position);
		fighter.tag = tag;
		fighter.transform.rotation = Quaternion.Euler (0, yaw, 0);
		fighter.AddComponent<Animator> ();
		fighter.AddComponent<AudioSource> ();
		Box (fighter, "Head", new Vector3 (0, 1.6f, 0), new Vector3 (.3f, .4f, .3f)).gameObject.layer = LayerMask.NameToLayer ("Head");
		Box (fighter, "Body", new Vector3 (0, .9f, 0), new Vector3 (.6f, 1, .4f)).gameObject.layer = LayerMask.NameToLayer ("Body");
		return fighter;
	}

	/// <summary>
	/// Fills the script's hit-box fields: small boxes at chest height in front, each within 0.2 of
	/// the head and body of a fighter that faces it 0.8 away.
	/// </summary>
	static void HitBoxes (MonoBehaviour fighter)
	{
		foreach (FieldInfo field in fighter.GetType ().GetFields ().Where (f => f.FieldType == typeof (Collider)))
			field.SetValue (fighter, Box (fighter.gameObject, field.Name, new Vector3 (field.Name.Contains ("Left") ? -.2f : .2f, 1.4f, .5f), Vector3.one * .1f));
	}

	static GameObject Enemy (string name, Vector3 position)
	{
		GameObject enemy = Fighter (name, "Enemy", position, 180);
		Make ("V_Bot", enemy.transform).AddComponent<SkinnedMeshRenderer> ();
		var fighter = enemy.AddComponent<FighterEnemy> ();
		HitBoxes (fighter);
		fighter.enemyHealth = Make ("Fill", Inactive (Make ("HealthBar", enemy.transform, new Vector3 (0, 2.2f, 0))).transform).AddComponent<Image> ();
		enemy.AddComponent<NavMeshAgent> ().stoppingDistance = .8f;
		enemy.AddComponent<NavMeshMovement> ();
		return enemy;
	}

	/// <summary>A button press: the method on the scripts of the named active object, then one frame.</summary>
	public static void Press (string objectName, string method)
	{
		GameObject pressed = GameObject.Find (objectName);
		if (pressed)
			pressed.SendMessage (method);
		else
			Debug.Log ("No active object named " + objectName);
		Host.Frame ();
	}

	/// <summary>Tilts the joystick toward the way for as long as the walk takes at full speed.</summary>
	public static void Walk (float x, float z)
	{
		var stick = GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ();
		float distance = Mathf.Sqrt (x * x + z * z);
		stick.tiltX = x / distance;
		stick.tiltY = z / distance;
		Host.Run (distance / stick.speed);
		stick.tiltX = stick.tiltY = 0;
	}

	/// <summary>One line: scene, time scale, health fills, deaths, section, and what is shown.</summary>
	public static string Status ()
	{
		var parts = new List<string> { SceneManager.GetActiveScene ().name, "time scale " + Time.timeScale };
		foreach (var (label, name) in new[] { ("player", "Player1Life (1)"), ("enemy", "Player2Life (1)") })
			if (GameObject.Find (name) is GameObject life)
				parts.Add (label + " " + life.GetComponent<Image> ().fillAmount.ToString ("0.00"));
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag ("Enemy"))
			if (enemy.GetComponent<FighterEnemy> () is FighterEnemy fighter)
				parts.Add (enemy.name + " " + fighter.enemyHealthAmount.ToString ("0.00")
					+ (fighter.enemyHealth.transform.parent.gameObject.activeSelf ? " (bar shown)" : ""));
		parts.Add ("deaths " + CanvasController.deathCount);
		parts.Add ("section " + CanvasController.inGameSections);
		parts.Add ("shown: " + string.Join (", ", panels.Where (name => GameObject.Find (name))));
		return string.Join (" | ", parts);
	}
}
