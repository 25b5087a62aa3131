using UnityEngine;

public class WaterfallGlitch : MonoBehaviour {
	bool hit;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider other) {
		// hit makes this one-shot. Any collider locks the player's movement and reports the bug.
		if (!hit){
		hit = true;
		GameObject.FindWithTag("player").transform.GetComponent<FPSController>().LockMovement(true);
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
		}
	}
}
