/*
 * Blast that grows each frame, removes itself past maxSize and calls Hit on Nazi-tagged colliders
 * it touches.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	public float rateOfGrowth = 20f;
	public float maxSize = 40f;
	void Start() {
		transform.RotateAroundLocal(Vector3.forward, 90);
	}
	
	void Update () {
		transform.localScale += Vector3.one*rateOfGrowth*Time.deltaTime;
		// At the defaults, growing from scale 1 passes 40 after about two seconds.
		if (transform.localScale.z > maxSize) {
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag("Nazi")) {
			other.GetComponent<Nazi>().Hit();
		}
	}
}
