/*
 * Drives one player. Each frame it takes a move and a trigger, either from the controller axes or,
 * in replay, from three lines of the log, then moves the player in camera space and aims the
 * arrow. Meanwhile a coroutine lays the player's trail as a chain of LineRenderers with collider
 * segments, keeping at most five trails alive.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class Control : MonoBehaviour {
	Logic l;
	Transform camT;
	public Material redLine;	//Link to line texture w/ red tint
	
	Transform arrow;
	
	public float speed = 5;
	
	public LineRenderer linePrefab;
	[System.NonSerialized]public Queue<LineRenderer> lines;
	
	public Lines lineCollider;
	
	[System.NonSerialized]public Vector3 target;

	public bool isPlayer1 = true;
	public TextAsset log;
	StringReader logT;
	
	
	void Awake() {
		l = GameObject.FindWithTag("Logic").GetComponent<Logic>();
		camT = Camera.main.transform;
		arrow = transform.Find("Arrow");
		lines = new Queue<LineRenderer>();
	}
	
	void Start() {
		if (Logic.replay) {
			logT = new StringReader(log.text);
		}
		
		StartCoroutine(Draw());
	}
	
	void Update () {
		float x;
		float y;
		if (Logic.replay) {
			// Each frame consumes three log lines: x, y, then a bool for the trigger. When the log
			// runs out, the scene at index 0 is loaded.
			if (logT.Peek()!=-1) {
				x = float.Parse(logT.ReadLine());
				y = float.Parse(logT.ReadLine());
				bool trigger = bool.Parse(logT.ReadLine());
				if (trigger) {
					l.Trigger(isPlayer1);
				}
			} else {
				Application.LoadLevel(0);
				return;
			}
		} else if (isPlayer1) {
			x = Input.GetAxis("Player1X");
			y = Input.GetAxis("Player1Y");
			if (Input.GetButtonDown("Player1Trig")) {
				l.Trigger(isPlayer1);
			}
		} else {
			x = Input.GetAxis("Player2X");
			y = Input.GetAxis("Player2Y");
			if (Input.GetButtonDown("Player2Trig")) {
				l.Trigger(isPlayer1);
			}
		}
		
		transform.Translate(new Vector3(x*speed*Time.deltaTime, y*speed*Time.deltaTime, 0),camT);
		// The arrow points opposite the stick, so pushing right turns it to face camera-left.
		Vector3 target = camT.TransformDirection(-x,-y,0);
		if (target!=Vector3.zero) {
			arrow.forward = target;
		}
	}

	void OnCollisionEnter (Collision info) {
		if (info.gameObject.CompareTag("Bullet")) {
			l.PlayerHit(this.transform.position, isPlayer1);
		}
	}
	
	IEnumerator Draw() {
		LineRenderer line = (LineRenderer)Instantiate(linePrefab, transform.position, Quaternion.identity);
		lines.Enqueue(line);
		// Only the five newest trails stay; enqueuing a sixth pushes out the oldest and
		// deactivates it.
		if (lines.Count>5) {
			lines.Dequeue().GetComponent<LineMaster>().Deactivate();
		}
		int i = 1;
		line.SetVertexCount(i);
		line.SetPosition(0,transform.position);

		LineMaster lm = line.GetComponent<LineMaster>();
		lm.isBlack = !isPlayer1;
		//change render material according to player on trail creation
		if (!isPlayer1) {
			line.material = redLine;
		}
		
		Vector3 lastPos = transform.position;
		while(true) {
			Vector3 toLast = transform.position-lastPos;
			// A point is added only after the player moves more than about 1.73 units (the square
			// root of 3). The collider sits 1.5 units back along the move and faces along it.
			if (toLast.sqrMagnitude>3) {
				toLast.Normalize();
				Lines coll = (Lines)Instantiate(lineCollider, transform.position-toLast*1.5f, Quaternion.LookRotation(toLast));
				lm.AddCollider(coll.gameObject);
				if (!isPlayer1) {
					coll.SetRed();
				}
				lastPos = transform.position;
				line.SetVertexCount(i+1);
				line.SetPosition(i, lastPos);
				i++;
				// A trail ends at 30 points and the next one starts.
				if (i == 30) {
					StartCoroutine(Draw());
					yield break;
				}
			}
			
			yield return new WaitForSeconds(0.05f);
		}
	}
}
