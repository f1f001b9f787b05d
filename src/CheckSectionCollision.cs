/*
 * Marks the entry to the next area: while the section value is exactly 2 or 3 the arrow stays
 * shown. The first collider of any kind to enter sets that section's check flag, hides the arrow,
 * and destroys this trigger and "Tar1" or "Tar2".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckSectionCollision : MonoBehaviour 
{
	public GameObject arrow;
	// Update is called once per frame
	void Update () 
	{
		if (CanvasController.inGameSections == 2) 
		{
			arrow.SetActive (true);
		} else if (CanvasController.inGameSections == 3) 
		{
			arrow.SetActive (true);
		}
	}
	void OnTriggerEnter(Collider other)
	{
		if (CanvasController.inGameSections == 2) {
			CanvasController.inGameSectionsCheck1 = true;
			arrow.SetActive (false);
			Destroy (gameObject);
			Destroy (GameObject.Find("Tar1"));
		} else if (CanvasController.inGameSections == 3) {
			CanvasController.inGameSectionsCheck2 = true;
			arrow.SetActive (false);
			Destroy (gameObject);
			Destroy (GameObject.Find("Tar2"));
		}
	}
}
