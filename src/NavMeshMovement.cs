using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks the enemy's agent to the player while canMove is true; FighterEnemy clears it while an
/// enemy attacks, reacts or dies.
/// </summary>
public class NavMeshMovement : MonoBehaviour {

	public static bool canMove = true;
	NavMeshAgent agent;

	void Start () {
		agent = GetComponent<NavMeshAgent> ();
	}

	void Update () {
		agent.isStopped = !canMove;
		if (canMove) {
			agent.SetDestination (GameObject.FindWithTag ("Player").transform.position);
		}
	}
}
