/*
 * Spawns enemies around the camera. Live play loops through 15 seconds of regular Nazis, topped up
 * every half second while fewer than numEnemies are tracked, then eight isB Nazis a quarter second
 * apart, with a Wing every 20 seconds alongside. Spawns can be written to a text log, five lines
 * each, and in replay that log is read back to repeat them at the same times and places.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class LevelGen : MonoBehaviour {
	public Nazi naziPrefab;
	public Wing wingPrefab;
	public int numEnemies = 10;
	
	List<Nazi> curEnemies;

	Transform cameraT;
	float screendist;
	
	public bool isRecording = false;
	public TextAsset posLog;
	StringReader sr;
	StringWriter sw;
	
	void Awake() {
		cameraT = Camera.main.transform;
	}
	
	void Start () {
		curEnemies = new List<Nazi>();
		// This distance, from the camera to the world point of the screen's bottom-left corner, is
		// used as the spawn radius.
		screendist = (Camera.main.ScreenToWorldPoint(new Vector3(0,0,0))-cameraT.position).magnitude;
		
		//for replay only
		if (Logic.replay) {
			sr = new StringReader(posLog.text);
		}
		sw = new StringWriter();

		if (Logic.replay) {
			StartCoroutine(ReplaySpawn());
		} else {
			StartCoroutine(SpawnTimer());
			StartCoroutine(SpawnWing());
		}
	}
	
	public void RemoveNazi(Nazi n) {
		curEnemies.Remove(n);
	}
	
	void SpawnNazi(bool isB) {
		Vector3 pos = FindSpawnPoint(isB);
		Nazi nazi = (Nazi)Instantiate(naziPrefab, pos, Quaternion.identity);
		if (isB) {
			nazi.SetB();
		}
		else if (Random.Range(0,2)==1) {
			nazi.SetRed();
		}

		curEnemies.Add(nazi);
		
		//for recording only
		if (isRecording) {
			if (isB) {
				sw.WriteLine("b");
			} else {
				sw.WriteLine("a");
			}
			sw.WriteLine(Time.timeSinceLevelLoad);
			sw.WriteLine(pos.x);
			sw.WriteLine(pos.y);
			sw.WriteLine(pos.z);
		}
	}
	
	void SpawnFormation() {
		Vector3 pos = FindSpawnPoint(true);
		Instantiate(wingPrefab, pos, Quaternion.identity);
		// Unlike SpawnNazi, this writes formations to the log whether or not isRecording is set.
		sw.WriteLine("w");
		sw.WriteLine(Time.timeSinceLevelLoad);
		sw.WriteLine(pos.x);
		sw.WriteLine(pos.y);
		sw.WriteLine(pos.z);
	}
	
	Vector3 FindSpawnPoint(bool above) {
		Vector3 pos;
		Vector3 cameraO = cameraT.position;
		cameraO.y = 1;
		// Above picks a random x within half the radius on each side, at height screendist in
		// camera space, moves it to world space with y set to 1 and returns it as is. Otherwise it
		// picks a point on a circle of that radius around the camera, at y=1.
		if (above) {
			pos = new Vector3(Random.Range(-screendist/2,screendist/2),screendist,0);
			pos = cameraT.TransformPoint (pos);
			pos.y = 1;
			cameraO = Vector3.zero;
		} else {
			Vector2 pos2 = Random.insideUnitCircle.normalized*screendist;
			pos = new Vector3(pos2.x,0,pos2.y);
		}
		return pos+cameraO;
	}
	
	IEnumerator SpawnTimer() {
		float startTime = Time.time;
		
		while (Time.time-startTime < 15f) {
			if (curEnemies.Count<numEnemies) {
				SpawnNazi(false);
			}
			yield return new WaitForSeconds(.5f);
		}
		StartCoroutine(SpawnB());
	}
	
	IEnumerator SpawnB() {
		for (int i = 0; i<8; i++) {
			yield return new WaitForSeconds(.25f);
			SpawnNazi(true);
		}
		StartCoroutine(SpawnTimer());
	}
	
	IEnumerator SpawnWing() {
		while (true) {
			yield return new WaitForSeconds(20f);
			SpawnFormation();
		}
	}
	//replay mode - replays the recorded spawns
	IEnumerator ReplaySpawn () {
		string type = sr.ReadLine();
		float spawnTime = float.Parse(sr.ReadLine());
		Vector3 pos = new Vector3(float.Parse(sr.ReadLine()),float.Parse(sr.ReadLine()),float.Parse(sr.ReadLine()));
	
		while(true) {
			if (Time.timeSinceLevelLoad<spawnTime) {
				yield return new WaitForSeconds(.05f);
				continue;
			}
			
			switch (type) {
				case "a":
					Nazi nazi = (Nazi)Instantiate(naziPrefab, pos, Quaternion.identity);
					// The red choice is not logged, so it is drawn again and may differ from the
					// recorded run.
					if (Random.Range(0,2)==1) {
						nazi.SetRed();
					}
					break;
				case "b":
					Nazi nazib = (Nazi)Instantiate(naziPrefab, pos, Quaternion.identity);
					nazib.SetB ();
					break;
				case "w":
					Instantiate(wingPrefab, pos, Quaternion.identity);
					break;
			}
			
			if (sr.Peek()!=-1) {
				type = sr.ReadLine();
				spawnTime = float.Parse(sr.ReadLine());
				pos = new Vector3(float.Parse(sr.ReadLine()),float.Parse(sr.ReadLine()),float.Parse(sr.ReadLine()));
			} else {
				break;
			}
		}
	}
	
	void OnApplicationQuit () {
		// Prints the logged spawn lines to the console on quit.
		Debug.Log(sw);
	}
}
