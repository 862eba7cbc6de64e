/*
 * Short-lived blast that emits particles once, removes itself after one second and hits only
 * non-isB Nazis that enter during its first 0.1 seconds.
 */
using UnityEngine;

public class KillZone : MonoBehaviour {
	private float initTime;

	void Start () {
		initTime = Time.time;
		particleEmitter.Emit();
		Destroy(gameObject,1f);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Nazi") && Time.time - initTime < 0.1f && !other.GetComponent<Nazi>().isB)
		{
			other.GetComponent<Nazi>().Hit();
		}
	}
}
