using UnityEngine;

/// <summary>
/// Walks after one of the players and shoots a Bullet at it every reloadTime seconds.
/// </summary>
public class Nazi : MonoBehaviour {
	public Bullet bulletPrefab;
	public float speed = 2;
	public float reloadTime = 5;
	public bool isB = false;
	bool isRed = false;
	
	Logic l;
	Transform target;
	float nextShot;
	
	void Awake() {
		l = GameObject.FindWithTag("Logic").GetComponent<Logic>();
		l.nazis.Add(this);
	}
	
	void Start() {
		target = GameObject.FindWithTag(Random.Range(0,2)==0 ? "Player1" : "Player2").transform;
		nextShot = Time.time + Random.Range(1f, reloadTime);
	}
	
	void Update() {
		Vector3 toTarget = target.position - transform.position;
		toTarget.Normalize();
		transform.position += toTarget*speed*Time.deltaTime;
		if (Time.time > nextShot) {
			nextShot = Time.time + reloadTime;
			// The bullet starts ahead of the Nazi so that it does not hit it.
			Bullet bullet = (Bullet)Instantiate(bulletPrefab, transform.position + toTarget*1.5f, Quaternion.LookRotation(toTarget));
			if (isRed) {
				bullet.SetRed();
			}
		}
	}
	
	/// <summary>
	/// Grey Nazis are immune to LOVE; only bombs kill them.
	/// </summary>
	public void SetB() {
		isB = true;
		renderer.material.color = Color.grey;
	}
	
	public void SetRed() {
		isRed = true;
		renderer.material.color = Color.red;
	}
	
	public void Hit() {
		l.Kill();
		l.nazis.Remove(this);
		l.GetComponent<LevelGen>().RemoveNazi(this);
		Destroy(gameObject);
	}
}
