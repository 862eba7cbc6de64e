using UnityEngine;

/// <summary>
/// A formation: sets a V of five Nazis around its place, then removes itself.
/// </summary>
public class Wing : MonoBehaviour {
	public Nazi naziPrefab;
	public float spacing = 2;
	
	void Start() {
		for (int i = -2; i <= 2; i++) {
			Vector3 offset = new Vector3(i*spacing, 0, (i < 0 ? -i : i)*spacing);
			Instantiate(naziPrefab, transform.position + offset, Quaternion.identity);
		}
		Destroy(gameObject);
	}
}
