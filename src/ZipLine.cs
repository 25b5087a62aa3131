using UnityEngine;

public class ZipLine : MonoBehaviour {

	/// <summary>
	/// True on the start end, false on the far end. Any collider sets either end off.
	/// </summary>
	public bool isStart;	// determines what should happen on trigger

	// data for next end
	public Transform endPoint;
	public Vector3 startOffset;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider other) {
		// Trigger messages reach a disabled script too, so an end that has fired ignores them.
		if (!enabled) return;
		if (isStart){
			StartZipLine();
		}
		else{
			EndZipLine();
		}
	}

	void StartZipLine(){
		Transform player = GameObject.FindWithTag("player").transform;
		// Snaps the player to the start point plus startOffset before the ride.
		player.position = transform.position + startOffset;

		// A unit vector from this start toward endPoint. This is the direction the controller
		// rides along.
		Vector3 dir = Vector3.Normalize(endPoint.position - transform.position);

		player.GetComponent<FPSController>().ZipLine(dir);

		transform.GetComponent<ZipLine>().enabled = false;
	}

	void EndZipLine(){
		Transform player = GameObject.FindWithTag("player").transform;
		// Reaching the far end locks movement and reports the bug.
		player.GetComponent<FPSController>().LockMovement(true);
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();

		transform.GetComponent<ZipLine>().enabled = false;
	}
}
