/*
 * Scrolling camera. Once at start, it fits four boundary objects named L, R, U and D to the screen
 * edges. Each frame after that, it draws a chain line between the two players and moves itself and
 * both players up the screen by the same camera-space step. The players are found by tag in Awake,
 * so both tagged objects must exist before this component wakes.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
	public float chainLength = 20;
	public float damping = 20;
	public float camSpeed = 10;
	Control p1;
	Control p2;
	
	LineRenderer chain;
	
	void Awake() {
		p1 = GameObject.FindWithTag("Player1").GetComponent<Control>();
		p2 = GameObject.FindWithTag("Player2").GetComponent<Control>();
		
		// The cast fails unless this object's renderer is a LineRenderer.
		chain = (LineRenderer)renderer;
	}
	
	void Start() {
		Vector3 origin = camera.ScreenToWorldPoint(new Vector3(0,0,0));
		Vector3 originX = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth,0,0));
		Vector3 originY = camera.ScreenToWorldPoint(new Vector3(0,camera.pixelHeight,0));
		Vector3 end = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth,camera.pixelHeight,0));
		// Each wall is 10 by 200 in x and y and is stretched along z to the length of the screen
		// edge it covers.
		Vector3 scale = new Vector3(10, 200, (originY-origin).magnitude);
		Vector3 scale2 = new Vector3(10, 200, (originX-origin).magnitude);
		
		GameObject.Find("L").transform.position = (originY-origin)/2 + origin;
		GameObject.Find("L").transform.localScale = scale;
		GameObject.Find("R").transform.position = (end-originX)/2 + originX;
		GameObject.Find("R").transform.localScale = scale;
		GameObject.Find("U").transform.position = (end-originY)/2 + originY;
		GameObject.Find("U").transform.localScale = scale2;
		GameObject.Find("D").transform.position = (originX-origin)/2 + origin;
		GameObject.Find("D").transform.localScale = scale2;
	}

	void LateUpdate () {		
		Vector3 p1Pos = p1.transform.position;
		Vector3 p2Pos = p2.transform.position;
		
		chain.SetPosition(0,p1Pos);
		chain.SetPosition(1,p2Pos);

		// The camera scrolls camSpeed units per second up its screen; players get the same move
		// in camera space so they keep their place on screen.
		Vector3 moveDir = new Vector3(0,camSpeed*Time.deltaTime,0);
		transform.Translate(moveDir,Space.Self);
		p1.transform.Translate(moveDir,transform);
		p2.transform.Translate(moveDir,transform);
	}
	
	
	public void Rotate(float angle) {
		transform.RotateAround(Vector3.up, angle);
	}
}
