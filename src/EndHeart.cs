/*
 * Ending goal whose children stay hidden for the first 10 seconds. A trigger entered after 20
 * seconds either reloads scene 0 in replay, or switches to the ending view, pauses Logic, widens
 * every trail, tallies the score and removes the heart.
 */
using UnityEngine;
using System.Collections;

public class EndHeart : MonoBehaviour {
	public AudioClip clapSound;
	
	void Start() {
		StartCoroutine(SpawnHearts());
	}

	public void TriggerEntered(Transform other) {
		if (Time.timeSinceLevelLoad<20f) {
			return;
		}
		if (Logic.replay) {
			Application.LoadLevel(0);
			return;
		}
		GameObject ending = GameObject.Find("Ending");
		
		audio.PlayOneShot(clapSound);
		ending.GetComponentInChildren<Camera>().enabled = true;
		GameObject.FindWithTag("Logic").GetComponent<Logic>().Pause(true);
		GameObject.FindWithTag("Logic").guiText.enabled = false;

		// Every trail still queued by either player gets width 3 at both ends.
		foreach (LineRenderer rend in GameObject.FindWithTag("Player1").GetComponent<Control>().lines) {
			rend.SetWidth(3,3);
		}
		foreach (LineRenderer rend in GameObject.FindWithTag("Player2").GetComponent<Control>().lines) {
			rend.SetWidth(3,3);
		}
		ending.GetComponentInChildren<GUIText>().enabled = true;
		ending.GetComponentInChildren<EndingGUI>().TallyScore();
		
		Destroy(gameObject);
	}
	
	IEnumerator SpawnHearts() {
		foreach (Transform t in transform) {
			t.gameObject.active = false;
		}
		yield return new WaitForSeconds(10f);
		foreach (Transform t in transform) {
			t.gameObject.active = true;
		}
	}
	
}
