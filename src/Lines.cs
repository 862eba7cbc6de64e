/*
 * After SetRed sets the tags, a red segment's trigger touching a BlackLine-tagged object passes
 * both to the Logic component, which is looked up by tag once and cached.
 */
using UnityEngine;

public class Lines : MonoBehaviour {
    private Logic l;
    private string otherTag = string.Empty;

    public void SetRed() {
        tag = "RedLine";
        otherTag = "BlackLine";
        transform.Find("Collider").gameObject.layer = 9;
    }

    void OnTriggerEnter(Collider other) {
        if (tag == "RedLine" && other.CompareTag(otherTag)) {
            if (l == null) {
                l = GameObject.FindWithTag("Logic").GetComponent<Logic>();
            }
            l.LinesCrossed(this.gameObject, other.gameObject);
        }
    }
}
