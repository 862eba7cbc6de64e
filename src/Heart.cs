using UnityEngine;

/// <summary>
/// One of EndHeart's hearts: a player entering it is handed on to the EndHeart.
/// </summary>
public class Heart : MonoBehaviour {
	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Player1") || other.CompareTag("Player2")) {
			transform.parent.GetComponent<EndHeart>().TriggerEntered(other.transform);
		}
	}
}
