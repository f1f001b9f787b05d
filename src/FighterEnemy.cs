/*
 * Runs an opponent that attacks the player with the same scheme as the player's fighter, but
 * lowers the player's health image. On each fixed step it faces the player and casts a short
 * forward ray. When the ray reaches the player, it starts a coroutine that picks a random attack.
 * While the Animator is outside "Movement", stored attacks are re-tested until their window ends.
 * Its 0–1 health is lowered from outside. At zero it plays a death animation, blinks the mesh,
 * then destroys itself and counts the death on CanvasController.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FighterEnemy : MonoBehaviour {

	public Collider hitBoxLeftHand;
	public Collider hitBoxLeftUpperHand;
	public Collider hitBoxRightHand;
	public Collider hitBoxRightUpperHand;
	public Collider hitBoxLeftLeg;
	public Collider hitBoxLeftUpperLeg;
	public Collider hitBoxRightLeg;
	public Collider hitBoxRightUpperLeg;
	private float hitBoxCollisionActiveTime;

	private Collider otherRef;
	private string layerMaskNameRef;
	private int reactionNumberRef;
	private Ray rayFar;
	private Ray rayNear;
	private RaycastHit hitFar;
	private RaycastHit hitNear;
	private bool hitFarCheck;
	private bool hitNearCheck;
	private GameObject playerHealth;
	/// <summary>
	/// Health bar fill. Its parent object is shown or hidden according to hideEnemyHealthAmount.
	/// </summary>
	public Image enemyHealth;
	public float enemyHealthAmount;
	public float hideEnemyHealthAmount;
	private AudioSource audio;
	private bool activeDeactiveCheck;

	/// <summary>
	/// Gate that keeps a new attack from being chosen for one second after the last choice.
	/// </summary>
	private bool attackCheck = true;

	void Start () {
		playerHealth = GameObject.Find ("Player1Life (1)");
		enemyHealthAmount = 1;
		hideEnemyHealthAmount = 0;
		audio = GetComponent<AudioSource> ();
	}

	void FixedUpdate () {
		// Health between 0 and -0.2 sets off death once. Moving it to -0.2 takes it out of that
		// range, so later steps skip this block. Example: 0.02 minus a 0.04 hit gives -0.02, which
		// enters the range once.
		if (enemyHealthAmount <= 0 && enemyHealthAmount > -0.2f) {
			gameObject.GetComponent<Animator> ().SetTrigger ("Death");
			enemyHealthAmount = -0.2f;
			Invoke ("DestroyGameObject", 5);
			print ("inside");
			activeDeactiveCheck = true;
			// Switches the mesh off and on every 0.5 s for five seconds, ending shown at the
			// moment DestroyGameObject is due.
			Invoke ("HideMesh", 0.5f);
			Invoke ("ShowMesh", 1f);
			Invoke ("HideMesh", 1.5f);
			Invoke ("ShowMesh", 2);
			Invoke ("HideMesh", 2.5f);
			Invoke ("ShowMesh", 3);
			Invoke ("HideMesh", 3.5f);
			Invoke ("ShowMesh", 4);
			Invoke ("HideMesh", 4.5f);
			Invoke ("ShowMesh", 5);
		}

		if (hideEnemyHealthAmount > 0) {
			// Counts down from the value a hit sets. Once it reaches 0 or below, the bar is hidden
			// again.
			hideEnemyHealthAmount -= 0.1f;
			enemyHealth.transform.parent.gameObject.SetActive (true);
		} else {
			enemyHealth.transform.parent.gameObject.SetActive (false);
		}

		hitBoxCollisionActiveTime -= Time.deltaTime;

		transform.position = new Vector3 (transform.position.x, Mathf.Clamp(transform.position.y, 0, 0.5f), transform.position.z);
		LookAtPlayer ();

		if (!gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			// A shared static flag that stops navigation movement while this opponent is attacking
			// or reacting.
			NavMeshMovement.canMove = false;
			if (otherRef != null && layerMaskNameRef != string.Empty && reactionNumberRef != 0 && hitBoxCollisionActiveTime > 0) {
				LaunchAttack (otherRef, layerMaskNameRef, reactionNumberRef);
			}
		} else {
			NavMeshMovement.canMove = true;
			// Returning to "Movement" also resets the global time scale, which the player's slow
			// motion changes too.
			Time.timeScale = 1;
			otherRef = null;
			layerMaskNameRef = string.Empty;
			reactionNumberRef = 0;
		}
			
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Hit")) {
			print ("Hit");
		}
			
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Reaction")) {
			print ("Reaction");
		}

		// Casts from chest height along the facing direction. Ray normalises its direction, so the
		// reach is set by the 2 passed to Raycast. DrawRay only shows in the editor.
		rayNear = new Ray(transform.position + Vector3.up * 1.2f, transform.forward * 2f);
		Debug.DrawRay(rayNear.origin, rayNear.direction * 2f, Color.black);
		if (Physics.Raycast (rayNear, out hitNear, 2f)) {
			if (hitNear.transform.root.tag == "Player") {
				hitNearCheck = true;
				print (Physics.Raycast (rayNear, out hitNear, 2f) + " Near");
				// Starts on every step the ray reaches the player. attackCheck makes the extra
				// starts do nothing until the one-second wait ends.
				StartCoroutine ("AttackCallsNear");
			} else {
				hitNearCheck = false;
			}
		}
	}


	/// <summary>
	/// Mirrors the player's LaunchAttack but targets roots tagged "Player". Each hit takes 0.01
	/// from the player health image's fill, so 100 hits empty a full bar.
	/// </summary>
	void LaunchAttack (Collider other, string layerMaskName, int reactionNumber) {
		Collider[] hits = Physics.OverlapSphere (other.bounds.center, .2f, LayerMask.GetMask(layerMaskName));
		for (int i = 0; i < hits.Length; i++) {
			if (hits [i].transform.root.tag == "Player") {

				if (hits [i].transform.root.gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
					print (hits [i].name + " " + hits [i].transform.root.name);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetInteger ("ReactionNumber", reactionNumber);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ReactionTrigger");
					Invoke ("ResetReactionNumber", 0.1f);
					playerHealth.GetComponent<Image> ().fillAmount -= 0.01f;

					audio.Play ();
				} else if (hits [i].transform.root.gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsTag ("HitTag")) {
					print (hits [i].name + " " + hits [i].transform.root.name);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ActionToReaction");
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetInteger ("ReactionNumber", reactionNumber);
					hits [i].transform.root.gameObject.GetComponent<Animator> ().SetTrigger ("ReactionTrigger");
					Invoke ("ResetReactionNumber", 0.1f);
					playerHealth.GetComponent<Image> ().fillAmount -= 0.01f;

					audio.Play ();
				}
			}
		}
	}

	/// <summary>
	/// Faces the player before attacking so the hit box swings toward them. Window lengths are 1 s,
	/// except PunchButton2 at 1.5 s.
	/// </summary>
	public void PunchButton1 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			LookAtPlayer ();
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 1);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightHand;
			layerMaskNameRef = "Head";
			reactionNumberRef = 1;
			hitBoxCollisionActiveTime = 1;
		}
	}

	public void PunchButton2 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			LookAtPlayer ();
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 2);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightHand;
			layerMaskNameRef = "Body";
			reactionNumberRef = 2;
			hitBoxCollisionActiveTime = 1.5f;
		}
	}

	public void PunchButton3 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			LookAtPlayer ();
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 3);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxLeftUpperHand;
			layerMaskNameRef = "Body";
			reactionNumberRef = 3;
			hitBoxCollisionActiveTime = 1;
		}
	}

	public void KickButton1 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			LookAtPlayer ();
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 4);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightLeg;
			layerMaskNameRef = "Body";
			reactionNumberRef = 4;
			hitBoxCollisionActiveTime = 1;
		}
	}

	public void KickButton2 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			LookAtPlayer ();
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 5);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightLeg;
			layerMaskNameRef = "Body";
			reactionNumberRef = 5;
			hitBoxCollisionActiveTime = 1;
		}
	}

	public void KickButton3 () {
		if (gameObject.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Movement")) {
			LookAtPlayer ();
			gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 6);
			gameObject.GetComponent<Animator> ().SetTrigger ("HitTrigger");
			Invoke ("ResetHitNumber", 0.1f);
			otherRef = hitBoxRightLeg;
			layerMaskNameRef = "Body";
			reactionNumberRef = 6;
			hitBoxCollisionActiveTime = 1;
		}
	}
	void ResetHitNumber () {
		gameObject.GetComponent<Animator> ().SetInteger ("HitNumber", 0);
	}

	/// <summary>
	/// Clears the reaction integer on the first object tagged "Player".
	/// </summary>
	void ResetReactionNumber () {
		GameObject.FindGameObjectWithTag ("Player").GetComponent<Animator> ().SetInteger ("ReactionNumber", 0);
	}

	public void LookAtPlayer () {
		if (GameObject.FindWithTag ("Player")) {
			gameObject.transform.LookAt (GameObject.FindWithTag ("Player").transform);
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the counting below still runs. The second
	/// death moves the game to section 2 and the fifth to section 3, showing an ad each time.
	/// Leaving section 1 halves the damage the player's hits deal.
	/// </summary>
	void DestroyGameObject () {
		Destroy (gameObject);
		CanvasController.deathCount++;
		print ("Death Count: " + CanvasController.deathCount);
		if (CanvasController.deathCount == 2) {
			CanvasController.inGameSections = 2f;
			CanvasController.ShowSectionAds ();
		}

		if (CanvasController.deathCount == 5) {
			CanvasController.inGameSections = 3f;
			CanvasController.ShowSectionAds ();
		}
	}

	/// <summary>
	/// Toggles the skinned mesh on the child named "V_Bot" to make the death blink.
	/// </summary>
	void HideMesh () {
		print (gameObject.transform.FindChild ("V_Bot").gameObject.name);
		gameObject.transform.FindChild ("V_Bot").gameObject.GetComponent<SkinnedMeshRenderer> ().enabled = false;
	}

	void ShowMesh () {
		print (gameObject.transform.FindChild ("V_Bot").gameObject.name);
		gameObject.transform.FindChild ("V_Bot").gameObject.GetComponent<SkinnedMeshRenderer> ().enabled = true;
	}
	/// <summary>
	/// Uses the same one-second gate as AttackCallsNear but always picks PunchButton2.
	/// </summary>
	IEnumerator AttackCallsFar () {
		if (attackCheck) {
			attackCheck = false;
			PunchButton2 ();
			yield return new WaitForSeconds (1);
			attackCheck = true;
		}
	}

	IEnumerator AttackCallsNear () {
		if (attackCheck) {
			attackCheck = false;
			// The integer Random.Range excludes its upper bound, so this gives 0–4 with equal
			// chance among five attacks. PunchButton2 is not among them.
			int randomSelect = Random.Range (0, 5);
			if(randomSelect == 0) PunchButton1 ();
			if(randomSelect == 1) KickButton3 ();
			if(randomSelect == 2) PunchButton3 ();
			if(randomSelect == 3) KickButton1 ();
			if(randomSelect == 4) KickButton2 ();
			// The wait uses scaled time, so slow motion lengthens the pause between attack
			// choices.
			yield return new WaitForSeconds (1);
			attackCheck = true;
		}
	}
}
