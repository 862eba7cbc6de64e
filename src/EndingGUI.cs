/*
 * Ending screen. TallyScore picks a message from Logic.score, then ScoreCheck merges the score
 * into a ten-entry high score table kept in PlayerPrefs. It pauses while both players enter
 * initials through the two Initials objects, which report back via SetName. After saving, it shows
 * the table and reloads scene 0 ten seconds later. In replay, the table is shown at start and the
 * tutorial captions loop.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class EndingGUI : MonoBehaviour {
	
	GUIText txt;
	string advice;
	
	GUIText scoreGUI1;
	GUIText scoreGUI2;
	
	//define variables that hold player high score names
	public TextAsset origScores;
	private string p1Name = string.Empty;
	private string p2Name = string.Empty;
	string [] names;
	int [] scores;
	
	public GUIText tutText;
	
	public Initials p1inits;
	public Initials p2inits;

	void Awake() {
		txt = transform.FindChild("Score").guiText;
		
		scoreGUI1 = transform.FindChild("Scores1").guiText;
		scoreGUI2 = transform.FindChild("Scores2").guiText;
	}
	
	void Start() {
		StartCoroutine(TutTimer());
		if (Logic.replay) {
			ShowScores();
		}
	}
	
	public void TallyScore() {
		advice = "You two are both terrible. A perfect match.";
		// Later thresholds overwrite earlier ones, so the highest one passed wins: a score of 6000
		// passes 0, 2000 and 5000 and keeps the 5000 message.
		if (Logic.score>0) {
			advice = "I've got one word for you: sweatpants.";
		}
		if (Logic.score>2000) {
			advice = "Don't have sex during prime-numbered months.";
		}
		if (Logic.score>5000) {
			advice = "You're okay together, I guess?";
		}
		if (Logic.score>7500) {
			advice = "Neither of you fakes it in bed!";
		}
		if (Logic.score>10000) {
			advice = "Whoa, I'd buy your sex tape!";
		}
		if (Logic.score>15000) {
			advice = "Pound that meat, girl. Pound it.";
		}
		if (Logic.score>20000) {
			advice = "This video game thinks you should get married.";
		}
		
		txt.enabled = true;
		txt.text = "Compatibility: "+Logic.score+" pts! "+advice;
		
		StartCoroutine(ScoreCheck());
	}
	
	IEnumerator ScoreCheck() {
		transform.Find("Restart").guiText.enabled = true;
		int finalScore = Logic.score;
		
		names = new string[10];
		scores = new int[10];
		// The table is stored as alternating name and score lines, ten pairs in all, falling back
		// to origScores when nothing is saved yet.
		StringReader sr = new StringReader(PlayerPrefs.GetString("HighScore",origScores.text));
		
		
		//scan high score list to see where player's score falls.
		for (int i = 0; i < 10; i++) {
			string name = sr.ReadLine();
			Debug.Log(name);
			int score = int.Parse(sr.ReadLine());
			
			//if player score is higher than current list position then...
			if (finalScore > score) {
				//add current two players to that position in list & shift others down
				yield return StartCoroutine(WaitingForName());
				names[i] = p1Name + " & " + p2Name;
				scores[i] = finalScore;
				
				//move on to the next list position
				i++;
				finalScore = -100000;
			}
			
			//shift the old entry down the list
			if (i < 10) {
				names[i] = name;
				scores[i] = score;
			}
		}
		
		string saveFile = string.Empty;
		for (int i = 0; i < names.Length; i++) {
			saveFile += names[i] + "\n" + scores[i] + "\n";		//add new scoreboard positions to save file
		}
		
		PlayerPrefs.SetString("HighScore",saveFile);
		ShowScores();
		
		StartCoroutine(Restart());
	}
	
	void ShowScores() {
		// Twenty lines are split ten and ten, so each column shows five name and score pairs.
		string saveFile = string.Empty;
		StringReader sr = new StringReader(PlayerPrefs.GetString("HighScore",origScores.text));
		for (int i = 0; i < 10; i++) {
			saveFile = saveFile + sr.ReadLine() + "\n";
		}				
		scoreGUI1.text = saveFile;
		
		
		saveFile = string.Empty;
		for (int i = 0; i < 10; i++) {
			saveFile = saveFile + sr.ReadLine() + "\n";
		}				
		scoreGUI2.text = saveFile;
		
		scoreGUI1.enabled = true;
		scoreGUI2.enabled = true;
	}
	
	IEnumerator WaitingForName() {
		Debug.Log("waitingforname");
		p1inits.Init();
		p2inits.Init();
		// Polls every 0.2 seconds until SetName has supplied both names.
		while (p1Name == string.Empty || p2Name == string.Empty) {
			yield return new WaitForSeconds(0.2f);
		}
		Debug.Log("returning");
	}
	
	/// <summary>
	/// isPlayer1 picks which name slot is filled.
	/// </summary>
	public void SetName(string name, bool isPlayer1) {
		if (isPlayer1) {
			p1Name = name;
		} else {
			p2Name = name;
		}
	}
	
	IEnumerator Restart() {
		yield return new WaitForSeconds(10f);
		Application.LoadLevel(0);
	}
	
	IEnumerator TutTimer() {
		while (true) {
			tutText.text = "Meet Hans Beispiel und Fritz Muster\nThey're escaping the nazis by using LOVE";
			yield return new WaitForSeconds(4);

			tutText.text = "Each player takes one side of the controller\nUse your thumbstick to move";
			yield return new WaitForSeconds(4);

			tutText.text = "From their LOVE springs DEATH\nNazis inside their crossed paths will DIE";
			yield return new WaitForSeconds(6);
			
			tutText.text = "Look at the silly Nazis DIE";
			yield return new WaitForSeconds(6);

			tutText.text = "Being hit will reduce your score,\nWhilst KILLING will increase it";
			yield return new WaitForSeconds(6);
						
			tutText.text = "By chaining KILLS without being hit,\nyou charge your bombs at the top of the screen";
			yield return new WaitForSeconds(6);

			tutText.text = "The grey nazis are immune to LOVE\nBut bombs kill them just fine";
			yield return new WaitForSeconds(7);

			tutText.text = "Use the trigger (R1/L1) to detonate";
			yield return new WaitForSeconds(10);
			
			// Outside replay, the captions run once and the last one stays on screen.
			if (!Logic.replay)
				break;
		}
	}
}
