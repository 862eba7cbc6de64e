/*
 * Opening a door removes its whole game object from the scene.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public void Open() {
		Destroy(gameObject);
	}
}
