/*
 * Projectile that flies along its local forward axis at speed and is destroyed on any collision or
 * after lifeTime seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	public float speed;
	public float lifeTime = 10.0f;
	
	void Start() {
		Destroy(gameObject,lifeTime);
	}
	
	public void SetRed() {
		renderer.material.color = Color.red;
		gameObject.layer = 11;
	}

	// Update is called once per frame
	void Update () {
		transform.Translate(0,0,Time.deltaTime*speed);
	}
	
	void OnCollisionEnter() {
		Destroy(gameObject);
	}
}
