/*
 * On its first collision only, reports a found bug to the OutroUI on the "outro"-tagged object.
 */
using UnityEngine;

public class Bridge : MonoBehaviour {
    bool hit;
    void Start() {

    }

    void Update() {

    }

    void OnCollisionEnter(Collision other) {
        if (!hit) {
            hit = true;
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
    }
}
