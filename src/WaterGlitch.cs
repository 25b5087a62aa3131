using UnityEngine;

public class WaterGlitch : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnCollisionEnter(Collision other) {
		Glitch();
	}

	/// <summary>
	/// Destroying this object stops later collisions from repeating the lock and report.
	/// </summary>
	void Glitch(){
		FPSController pc = GameObject.FindWithTag("player").transform.GetComponent<FPSController>();
		pc.LockMovement(true);
		Destroy(transform.gameObject);
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
	}
}
