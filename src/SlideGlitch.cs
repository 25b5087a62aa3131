/*
 * On the first trigger entry, freezes the player's movement and physics and shows the bug-found
 * notice; the glitched flag stops later entries from repeating it.
 */
using UnityEngine;

public class SlideGlitch : MonoBehaviour {

    private bool glitched;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other) {
        if(!glitched)
        {
            glitched = true;

            GameObject.FindWithTag("player").transform.GetComponent<FPSController>().LockMovement(true);
            GameObject.FindWithTag("player").transform.GetComponent<Rigidbody>().isKinematic = true;
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
    }
}
