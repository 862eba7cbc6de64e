/*
 * HUD gauge for one player. It has a charge bar whose height is a fraction of its starting height,
 * and three bomb icons that switch between full and empty textures as the count changes, which
 * stays between 0 and 3.
 */
using UnityEngine;

public class Ink : MonoBehaviour {
	
	GUITexture gt;
	GUITexture[] bomb;
	int numBombs;
	
	public Texture fullBomb;
	public Texture emptyBomb;
	
	Rect init;
	
	public bool isPlayer2 = false;
	
	void Awake() {
		gt = transform.Find("Charge").guiTexture;
		bomb = new GUITexture[3];
		bomb[0] = transform.Find("Bomb1").guiTexture;
		bomb[1] = transform.Find("Bomb2").guiTexture;
		bomb[2] = transform.Find("Bomb3").guiTexture;
		
		init = gt.pixelInset;
	}
	
	public void ChangeCharge(float newCharge) {
		// A charge of 0.5 on a 100-pixel bar gives a height of 50.
		float height = Mathf.RoundToInt(newCharge*init.height);
		gt.pixelInset = new Rect(init.x,init.y,init.width,height);
	}
	
	public int AddBomb() {
		if (numBombs<3) {
			bomb[numBombs].texture = fullBomb;
			numBombs++;
		}
		return numBombs;
	}
	
	public int RemoveBomb() {
		if (numBombs>0) {
			numBombs--;
			bomb[numBombs].texture = emptyBomb;
		}
		return numBombs;
	}
}
