/*
 * Four-letter initials picker for one player. It is hidden at Start and shown by Init. The stick
 * cycles the current letter, the trigger commits it and moves the arrows along, and after the
 * fourth letter it hands the string to EndingGUI.SetName and hides itself.
 */
using UnityEngine;

public class Initials : MonoBehaviour {

	//initials
	GUIText currLett;
	
	//scanning alphabet
	char A;
	char Z;
	float lastChangeTime;

	//Player2's input when set, else Player1's
	public bool isPlayer2;
	public EndingGUI gui;
	
	int lett = 1;
	string inits = string.Empty;
	
	void Awake() {
		currLett = transform.Find("InitialSelector1").guiText;
	}
	
	void Start () {
		A = 'A';
		Z = 'Z';
		gameObject.SetActiveRecursively(false);
	}
	
	public void Init() {
		currLett = transform.Find("InitialSelector1").guiText;
		inits = string.Empty;
		lett = 1;
		gameObject.SetActiveRecursively(true);
	}
	
	// Update is called once per frame
	void Update () {
			float axis;
			bool submit;
			
			if(!isPlayer2) {
				axis = Input.GetAxis("Player1Y");
				submit = Input.GetButtonDown("Player1Trig");
			} else {
				axis = Input.GetAxis("Player2Y");
				submit = Input.GetButtonDown("Player2Trig");
			}

			// Pushing the stick past 0.8 either way steps one letter, at most once per 0.2
			// seconds, so holding it scrolls about five letters a second.
			if(Time.time - lastChangeTime > .2){ 
				if(axis > .8)
				{
					ChangeLett(true);
				}
				else if(axis < -.8)
				{
					ChangeLett(false);
				}
			}
			if (submit)
			{
				NextLett();
			}
	}
	
	
	//change letter for initial
	void ChangeLett(bool up)
	{
		char currentLett;
		
		if (up)
		{
			// char.Parse throws unless the text is exactly one character. Stepping past Z wraps to
			// A, and stepping below A wraps to Z.
			currentLett = char.Parse(currLett.text);
			currentLett++;
			if (currentLett > Z)
			{
				currentLett = A;
			}
		}
		else
		{
			currentLett = char.Parse(currLett.text);
			currentLett--;
			if (currentLett < A)
			{
				currentLett = Z;
			}
		}
		
		currLett.text = currentLett.ToString();
		lastChangeTime = Time.time;
	}
	
	//check to see when all four initials are chosen
	void NextLett() {
		lett ++;
		inits += currLett.text;
		
		
		if (lett > 4) {
			// SetName expects a player 1 flag, which is the inverse of isPlayer2.
			gui.SetName(inits, !isPlayer2);
			gameObject.SetActiveRecursively(false);
		} else {
			currLett = transform.Find("InitialSelector" + lett).guiText;
			Rect pos = transform.Find("UpArrow").guiTexture.pixelInset;
			// Each committed letter shifts both arrows 52 pixels right, over the next selector.
			transform.Find("UpArrow").guiTexture.pixelInset = new Rect(pos.x+52,pos.y,pos.width,pos.height);
			pos = transform.Find("DownArrow").guiTexture.pixelInset;
			transform.Find("DownArrow").guiTexture.pixelInset = new Rect(pos.x+52,pos.y,pos.width,pos.height);
		}
	}

	public void SetPlayer2() {
		transform.position = new Vector3(.1f,0,0);
		isPlayer2 = true;
	}
}
