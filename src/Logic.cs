using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the score and the bombs, kills the Nazis inside a loop of crossed trails, and pauses play at
/// the ending.
/// </summary>
public class Logic : MonoBehaviour {
	public static bool replay = false;
	public static int score;
	public static List<LineMaster> activeLines;
	
	public Bomb bombPrefab;
	public KillZone killZone;
	public int killPoints = 500;
	public int hitPoints = 100;
	public int killsPerBomb = 5;
	
	[System.NonSerialized]public List<Nazi> nazis;
	Ink[] inks;
	int[] chain;
	int[] bombs;
	
	LineMaster lastRed;
	LineMaster lastBlack;
	GameObject lastRedSegment;
	GameObject lastBlackSegment;
	
	void Awake() {
		score = 0;
		activeLines = new List<LineMaster>();
		nazis = new List<Nazi>();
		inks = new Ink[2];
		chain = new int[2];
		bombs = new int[2];
		foreach (Transform t in transform) {
			Ink ink = t.GetComponent<Ink>();
			if (ink != null) {
				inks[ink.isPlayer2 ? 1 : 0] = ink;
			}
		}
	}
	
	void Start() {
		ShowScore();
	}
	
	void ShowScore() {
		guiText.text = "Score: "+score;
	}
	
	/// <summary>
	/// Each kill adds to both players' chains; a chain of killsPerBomb gives that player a bomb and
	/// starts again.
	/// </summary>
	public void Kill() {
		score += killPoints;
		for (int p = 0; p < 2; p++) {
			chain[p]++;
			if (chain[p] == killsPerBomb) {
				chain[p] = 0;
				bombs[p] = inks[p].AddBomb();
			}
			inks[p].ChangeCharge((float)chain[p]/killsPerBomb);
		}
		ShowScore();
	}
	
	public void PlayerHit(Vector3 pos, bool isPlayer1) {
		int p = isPlayer1 ? 0 : 1;
		score -= hitPoints;
		chain[p] = 0;
		inks[p].ChangeCharge(0);
		ShowScore();
	}
	
	public void Trigger(bool isPlayer1) {
		int p = isPlayer1 ? 0 : 1;
		if (bombs[p] > 0) {
			bombs[p] = inks[p].RemoveBomb();
			Transform player = GameObject.FindWithTag(isPlayer1 ? "Player1" : "Player2").transform;
			Instantiate(bombPrefab, player.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// When the same two trails crossed before, the black trail between the two crossings and the red
	/// one back again close a loop; every Nazi inside it on the ground (x, z) gets a KillZone.
	/// </summary>
	public void LinesCrossed(GameObject red, GameObject black) {
		LineMaster redLine = Owner(red);
		LineMaster blackLine = Owner(black);
		if (redLine == null || blackLine == null) {
			return;
		}
		if (redLine == lastRed && blackLine == lastBlack) {
			List<Vector3> loop = Between(blackLine, lastBlackSegment, black);
			List<Vector3> redSide = Between(redLine, lastRedSegment, red);
			if (loop != null && redSide != null) {
				redSide.Reverse();
				loop.AddRange(redSide);
				foreach (Nazi n in nazis) {
					if (Inside(loop, n.transform.position)) {
						Instantiate(killZone, n.transform.position, Quaternion.identity);
					}
				}
			}
		}
		lastRed = redLine;
		lastBlack = blackLine;
		lastRedSegment = red;
		lastBlackSegment = black;
	}
	
	LineMaster Owner(GameObject segment) {
		foreach (LineMaster lm in activeLines) {
			if (lm.IndexOf(segment) != -1) {
				return lm;
			}
		}
		return null;
	}
	
	List<Vector3> Between(LineMaster lm, GameObject a, GameObject b) {
		if (lm.IndexOf(a) <= lm.IndexOf(b)) {
			return lm.PointsBetween(a, b);
		}
		return lm.PointsBetween(b, a);
	}
	
	bool Inside(List<Vector3> loop, Vector3 p) {
		bool inside = false;
		for (int i = 0, j = loop.Count-1; i < loop.Count; j = i++) {
			Vector3 a = loop[i];
			Vector3 b = loop[j];
			if ((a.z > p.z) != (b.z > p.z) && p.x < (b.x-a.x)*(p.z-a.z)/(b.z-a.z) + a.x) {
				inside = !inside;
			}
		}
		return inside;
	}
	
	/// <summary>
	/// Stops the players, the camera, the spawns and the Nazis; the ending's own scripts run on.
	/// </summary>
	public void Pause(bool paused) {
		GameObject.FindWithTag("Player1").GetComponent<Control>().enabled = !paused;
		GameObject.FindWithTag("Player2").GetComponent<Control>().enabled = !paused;
		Camera.main.GetComponent<CameraFollow>().enabled = !paused;
		GetComponent<LevelGen>().enabled = !paused;
		foreach (Nazi n in nazis) {
			n.enabled = !paused;
		}
	}
}
