using UnityEngine;

public class VanishBox : MonoBehaviour {
	bool notified;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider other) {
		// Every walker that enters is destroyed, but the bug is reported only for the first.
		if (other.transform.tag == "walker"){
			if (!notified){
				GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound(); 
				notified = true;
			}
			Destroy(other.gameObject);
		}
	}
}
