/*
 * Keeps an ordered list of line segment objects and registers itself in Logic.activeLines on
 * Start; Deactivate hides the segments, greys the renderer and unregisters.
 */
using UnityEngine;
using System.Collections.Generic;

public class LineMaster : MonoBehaviour {
    private List<GameObject> lines;
    public bool isBlack = true;

    void Awake() {
        lines = new List<GameObject>();
    }

    void Start() {
        Logic.activeLines.Add(this);
    }

    public void AddCollider (GameObject coll) {
        lines.Add(coll);
    }

    public List<Vector3> PointsBetween(GameObject p1, GameObject p2) {
        int i1 = lines.IndexOf(p1); //index of p1
        int i2 = lines.IndexOf(p2); //index of p2
        if (i1 == -1 || i2 == -1) return null;

        List<Vector3> pts = new List<Vector3>();
        // Order follows AddCollider calls; if p1 comes after p2 the loop never runs and an empty
        // list, not null, is returned.
        for (int i = i1; i <= i2; i++) {
            pts.Add(lines[i].transform.position);
        }
        return pts;
    }

    public int IndexOf(GameObject line) {
        return lines.IndexOf(line);
    }

    public void Deactivate() {
        foreach (GameObject line in lines) line.SetActiveRecursively(false);
        renderer.material.color = Color.grey;
        Logic.activeLines.Remove(this);
    }
}
