/*
 * Lights this torch when the player clicks inside its trigger while the camera ray passes near it,
 * replacing the mesh's second material with luminescence. A rigged torch also plays the particle
 * system on each child and calls NotifyBugFound. Once activated is set, Update never activates it
 * again.
 */
using UnityEngine;

public class Torch : MonoBehaviour {
	bool activated;
	bool playerNear;

	public Material luminescence;

	public float rayLength;
	public float buttonRadius;
	public float range;

	public bool rigged;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!activated && playerNear && Input.GetMouseButtonDown(0) && CheckAllignment()){
			Activate();
		}
	}

	private void OnTriggerEnter(Collider other) {
		playerNear = true;
	}

	private void OnTriggerExit(Collider other) {
		playerNear = false;
	}

	void Activate(){
		// materials returns a copy of the array, so the edited array has to be assigned back for
		// the swap to show.
		Material[] materials = transform.GetComponent<MeshRenderer>().materials;
		materials[1] = luminescence;
		transform.GetComponent<MeshRenderer>().materials = materials;
		activated = true;
		if (rigged){
		StartFire();
		}
	}

	void StartFire(){
		foreach(Transform child in transform){
		child.GetComponent<ParticleSystem>().Play();
		}
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
	}

	bool CheckAllignment(){
		Vector3 rel_center = Vector3.forward * rayLength;
		Vector3 player_ray = Quaternion.Euler(Camera.main.transform.eulerAngles) * rel_center;
		Vector3 player_pos = Camera.main.transform.position;

		int i = 0;
		float r = range;
		float d = 0f;

		while (rayLength * i <= r){
			d = (transform.position - (player_pos + player_ray*i)).magnitude;
			if (d <= buttonRadius){
				return true;
			}
			i++;
		}
		return false;
	}
}
