/*
 * Lets the player put out this torch by releasing a left-click inside its trigger. It then
 * disables itself, hides the fire and light children, swaps the skybox to darkSky and calls
 * NotifyBugFound.
 */
using UnityEngine;

public class TallTorch : MonoBehaviour {
	bool activeArea;
	
	public Material darkSky;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (activeArea && Input.GetMouseButtonUp(0)){
			TurnOffLight();
		}
	}

	private void OnTriggerEnter(Collider other) {
		activeArea = true;
	}

	private void OnTriggerExit(Collider other) {
		activeArea = false;
	}

	void TurnOffLight(){
		transform.GetComponent<TallTorch>().enabled = false;
		transform.Find("Fire_billboard").gameObject.SetActive(false);
		transform.Find("Point light").gameObject.SetActive(false);
		RenderSettings.skybox = darkSky;
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
	}
}
