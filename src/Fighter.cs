/*
 * Runs the player fighter's attacks. The public button methods work only while the Animator is in
 * the "Movement" state. Each starts an attack animation and stores the hit-box collider or
 * colliders to test, a physics layer name, a reaction number and how long hits may land. While the
 * Animator is in any other state, FixedUpdate passes those stored values to LaunchAttack on every
 * fixed step until the window runs out. LaunchAttack finds enemies near the hit box, plays their
 * reaction animation and lowers their FighterEnemy health. Back in "Movement", the stored attack
 * is cleared, the joystick is re-enabled and normal time scale returns.
 */
using UnityEngine;

public class Fighter : MonoBehaviour {
	
	public Collider hitBoxLeftHand;
	public Collider hitBoxLeftUpperHand;
	public Collider hitBoxRightHand;
	public Collider hitBoxRightUpperHand;
	public Collider hitBoxLeftLeg;
	public Collider hitBoxLeftUpperLeg;
	public Collider hitBoxRightLeg;
	public Collider hitBoxRightUpperLeg;
	/// <summary>
	/// Seconds left in which the stored attack can still land. It counts down every fixed step with
	/// no lower bound, and each button sets it anew.
	/// </summary>
	private float hitBoxCollisionActiveTime = 1;

	/// <summary>
	/// The stored attack read by FixedUpdate: one or two hit-box colliders, a layer name and a
	/// reaction number. A reaction number of 0 or an empty layer name means no attack is pending.
	/// </summary>
	private Collider otherRef;
	private Collider otherRef2;
	private string layerMaskNameRef;
	private int reactionNumberRef;
	private GameObject playerHealth;
	private AudioSource audio;

	void Start () {
		playerHealth = GameObject.Find ("Player1Life (1)");
		audio = GetComponent<AudioSource> ();
	}

	void FixedUpdate () {
		// Keeps only the yaw, so the fighter stays upright even after LookAtEnemy or root motion
		// tilts it.
		transform.rotation = Quaternion.Euler (0, transform.eulerAngles.y, 0);
		transform.position = new Vector3 (transform.position.x, Mathf.Clamp(transform.position.y, 0, 0.5f), transform.position.z);

		// In FixedUpdate, Time.deltaTime gives the fixed step, so the window is measured in scaled
		// game time.
		hitBoxCollisionActiveTime -= Time.deltaTime;

		if (!gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			gameObject.GetComponent<Animator> ().applyRootMotion = true;
			// Joystick input is turned off for the whole attack, so root motion alone moves the
			// fighter.
			GameObject.Find("playerjoystick").GetComponent<EasyJoystick>().enableXaxis = false;
			GameObject.Find("playerjoystick").GetComponent<EasyJoystick>().enableYaxis = false;

			// slowMoCount rises by one per accepted attack button. On the press that takes it to
			// 10, that attack plays at half speed, and the else branch below resets the count to
			// 0. So roughly every tenth attack is shown in slow motion.
			if (CanvasController.slowMoCount > 9) {
				Time.timeScale = 0.5f;
			}

			// Only PunchButton2 sets a second collider, and it then takes this two-sphere branch.
			// The test runs again on every fixed step while the window is open. Whether a target
			// is hit again depends on the Animator checks inside LaunchAttack.
			if (otherRef != null && otherRef2 != null && layerMaskNameRef != string.Empty && reactionNumberRef != 0 && hitBoxCollisionActiveTime > 0) {
				LaunchAttack (otherRef, otherRef2, layerMaskNameRef, reactionNumberRef);
			} else if (otherRef != null && layerMaskNameRef != string.Empty && reactionNumberRef != 0 && hitBoxCollisionActiveTime > 0) {
				LaunchAttack (otherRef, layerMaskNameRef, reactionNumberRef);
			}
		} else {
			if (CanvasController.slowMoCount > 9) {
				CanvasController.slowMoCount = 0;
			}
			GameObject.Find("playerjoystick").GetComponent<EasyJoystick>().enableXaxis = true;
			GameObject.Find("playerjoystick").GetComponent<EasyJoystick>().enableYaxis = true;
			Time.timeScale = 1;
			// Clearing these here makes each new button press start with no leftover second
			// collider from an earlier attack.
			otherRef = null;
			otherRef2 = null;
			layerMaskNameRef = string.Empty;
			reactionNumberRef = 0;
		}
	}

	/// <summary>
	/// Collects colliders on the named layer within a 0.2 radius sphere around the hit box's bounds
	/// centre. Each one whose root object is tagged "Enemy" gets a hit. A target in "Movement"
	/// reacts directly. A target in a "HitTag" state first gets "ActionToReaction", which
	/// interrupts its own attack. Targets in other states are ignored.
	/// </summary>
	void LaunchAttack (Collider other, string layerMaskName, int reactionNumber) {
		Collider[] hits = Physics.OverlapSphere (other.bounds.center, .2f, LayerMask.GetMask(layerMaskName));
		for (int i = 0; i < hits.Length; i++) {
			if (hits [i].transform.root.tag == "Enemy") {

				if (hits [i].transform.root.gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
					print (hits [i].name + " " + hits [i].transform.root.name);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetInteger ("ReactionNumber", reactionNumber);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ReactionTrigger");
					// Clears the reaction integer 0.1 s later, so the next hit does not replay it.
					// The reset goes to the first object tagged "Enemy" that is found.
					Invoke ("ResetReactionNumber", 0.1f);
					// FighterEnemy lowers this by 0.1 on each fixed step while it is above zero. A
					// value of 5 keeps the enemy's health bar shown for about 50 steps.
					hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().hideEnemyHealthAmount = 5;
					// Health starts at 1. In section 1 a hit removes 0.04, so 25 hits kill. In
					// later sections it removes 0.02, so 50 hits kill.
					if (CanvasController.inGameSections == 1f) {
						hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.04f;
					} else {
						hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.02f;
					}
					hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealth.fillAmount = hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount;

					audio.Play ();
				} else if (hits [i].transform.root.gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("HitTag")) {
					print (hits [i].name + " " + hits [i].transform.root.name);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ActionToReaction");
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetInteger ("ReactionNumber", reactionNumber);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ReactionTrigger");
					Invoke ("ResetReactionNumber", 0.1f);
					hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().hideEnemyHealthAmount = 5;
					if (CanvasController.inGameSections == 1f) {
						hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.04f;
					} else {
						hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.02f;
					}
					hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealth.fillAmount = hits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount;

					audio.Play ();
				}
			}
		}
	}

	/// <summary>
	/// Same hit handling as the single-collider overload, but over both spheres' results joined
	/// into one array. A collider inside both spheres appears twice and is handled once for each
	/// entry.
	/// </summary>
	void LaunchAttack (Collider other, Collider other2, string layerMaskName, int reactionNumber) {
		Collider[] firstHits = Physics.OverlapSphere (other.bounds.center, .2f, LayerMask.GetMask(layerMaskName));
		Collider[] secondHits = Physics.OverlapSphere (other2.bounds.center, .2f, LayerMask.GetMask(layerMaskName));
		Collider[] allHits = new Collider[firstHits.Length + secondHits.Length];
		System.Array.Copy (firstHits, allHits, firstHits.Length);
		System.Array.Copy (secondHits, 0, allHits, firstHits.Length, secondHits.Length);         
		for (int i = 0; i < allHits.Length; i++) {
			if (allHits [i].transform.root.tag == "Enemy") {

				if (allHits [i].transform.root.gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
					print (allHits [i].name + " " + allHits [i].transform.root.name);
					allHits [i].transform.root.gameObject.GetComponent<Animator> ().SetInteger ("ReactionNumber", reactionNumber);
					allHits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ReactionTrigger");
					Invoke ("ResetReactionNumber", 0.1f);
					allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().hideEnemyHealthAmount = 5;
					if (CanvasController.inGameSections == 1f) {
						allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.04f;
					} else {
						allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.02f;
					}
					allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealth.fillAmount = allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount;

					audio.Play ();
				} else if (allHits [i].transform.root.gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("HitTag")) {
					print (allHits [i].name + " " + allHits [i].transform.root.name);
					allHits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ActionToReaction");
					allHits [i].transform.root.gameObject.GetComponent<Animator> ().SetInteger ("ReactionNumber", reactionNumber);
					allHits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ReactionTrigger");
					Invoke ("ResetReactionNumber", 0.1f);
					allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().hideEnemyHealthAmount = 5;
					if (CanvasController.inGameSections == 1f) {
						allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.04f;
					} else {
						allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount -= 0.02f;
					}
					allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealth.fillAmount = allHits [i].transform.root.gameObject.GetComponent<FighterEnemy> ().enemyHealthAmount;

					audio.Play ();
				}
			}
		}
	}

	/// <summary>
	/// Accepted only from "Movement". HitNumber 1 picks the animation, and ResetHitNumber clears it
	/// 0.1 s later so the trigger does not fire the same attack again. It stores the right hand
	/// against the "Head" layer with reaction 1 and a 0.5 s window.
	/// </summary>
	public void PunchButton1 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			CanvasController.slowMoCount++;
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 1);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightHand;
			layerMaskNameRef = "Head";
			reactionNumberRef = 1;
			hitBoxCollisionActiveTime = 0.5f;
		}
	}
	
	/// <summary>
	/// This is the only attack that tests two colliders, both hands, against "Body". Its window is
	/// the longest at 1.5 s.
	/// </summary>
	public void PunchButton2 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			CanvasController.slowMoCount++;
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 2);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightHand;
			otherRef2 = hitBoxLeftHand;
			layerMaskNameRef = "Body";
			reactionNumberRef = 2;
			hitBoxCollisionActiveTime = 1.5f;
		}
	}
	
	/// <summary>
	/// Tests the left upper hand against "Body" with the shortest window, 0.3 s.
	/// </summary>
	public void PunchButton3 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			CanvasController.slowMoCount++;
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 3);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxLeftUpperHand;
			layerMaskNameRef = "Body";
			reactionNumberRef = 3;
			hitBoxCollisionActiveTime = 0.3f;
		}
	}
	
	/// <summary>
	/// The three kicks all use the right leg. They differ in layer ("Head" for kick 2), reaction
	/// number and window length.
	/// </summary>
	public void KickButton1 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			CanvasController.slowMoCount++;
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 4);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightLeg;
			layerMaskNameRef = "Body";
			reactionNumberRef = 4;
			hitBoxCollisionActiveTime = 0.4f;
		}
	}

	public void KickButton2 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			CanvasController.slowMoCount++;
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 5);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightLeg;
			layerMaskNameRef = "Head";
			reactionNumberRef = 5;
			hitBoxCollisionActiveTime = 0.4f;
		}
	}

	public void KickButton3 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			CanvasController.slowMoCount++;
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 6);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightLeg;
			layerMaskNameRef = "Body";
			reactionNumberRef = 6;
			hitBoxCollisionActiveTime = 0.5f;
		}
	}

	void ResetHitNumber () {
		gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 0);
	}

	void ResetReactionNumber () {
		GameObject.FindGameObjectWithTag ("Enemy").GetComponent<Animator> ().SetInteger ("ReactionNumber", 0);
	}

	/// <summary>
	/// Turns toward the nearest object tagged "Enemy". It compares squared distances to avoid
	/// square roots, and starting from infinity means the first enemy checked is always taken. The
	/// early check skips the turn when no enemy exists, which would leave closest as null.
	/// </summary>
	public void LookAtEnemy () {
		if (GameObject.FindGameObjectWithTag ("Enemy")) {
			Transform closest = null;
			float distance = Mathf.Infinity;
			Vector3 position = transform.position;
			foreach (GameObject go in GameObject.FindGameObjectsWithTag ("Enemy")) {
				Vector3 diff = go.transform.position - position;
				float curDistance = diff.sqrMagnitude;
				if (curDistance < distance) {
					closest = go.transform;
					distance = curDistance;
				}
			}
			gameObject.transform.LookAt (closest);
		}
	}	
}
