/*
 * Starts the wheel the first time something collides with it and calls NotifyBugFound. After that
 * it turns every frame around the world Y axis at degreesPerSec and rises at verticalSpeed units
 * per second.
 */
using UnityEngine;

public class WheelPuzzle : MonoBehaviour {
	bool activated;
	public float degreesPerSec;

	public float verticalSpeed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (activated){
			Spin();
		}
	}

	private void OnCollisionEnter(Collision other) {
		if (!activated){
		Spin();
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
		activated = true;
		}
	}

	void Spin(){
		Vector3 rotation = new Vector3(0, degreesPerSec * Time.deltaTime, 0);
		transform.Rotate(rotation, Space.World);
		transform.position += Vector3.up * verticalSpeed*Time.deltaTime;
	}
}
