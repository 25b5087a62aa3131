/*
 * Lets the player chop this stump. Update requires three things: the player is inside its trigger,
 * the Axe reports a chop, and the camera's forward ray passes near the stump. It then hides the
 * parent's mesh and plays particles. A normal stump later destroys its parent once those particles
 * die. A glitched one blinks its mesh, then spawns a stump column and calls NotifyBugFound.
 */
using UnityEngine;

public class Stump : MonoBehaviour {	// Get Chopped!!!!!
	bool playerNear;
	bool chopped;
	
	public float rayLength;
	public float buttonRadius;
	public float range;

	Axe axe;

	public bool glitched;
	int numStumps = 25;

	public Transform stumpPrefab;

	MeshRenderer meshy;

	float glitchTimer;
	float glitchDuration = 0.5f;

	// Use this for initialization
	void Start () {
		axe = GameObject.FindWithTag("equip").transform.GetComponent<Axe>();
		meshy = transform.parent.GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (glitched){
			Glitch();
		}

		if (!chopped){
			if (playerNear && axe.chopped && CheckAllignment()){
				GetChopped();
			}
		}
		else{
			if (!glitched){
				DieGracefully();
			}
			else{
				MakeStumpTower();
			}
		}
	}

	private void OnTriggerEnter(Collider other) {
		playerNear = true;
	}

	private void OnTriggerExit(Collider other) {
		playerNear = false;
	}

	bool CheckAllignment(){
		Vector3 rel_center = Vector3.forward * rayLength;
		Vector3 player_ray = Quaternion.Euler(Camera.main.transform.eulerAngles) * rel_center;
		Vector3 player_pos = Camera.main.transform.position;

		int i = 0;
		float r = range;
		float d = 0f;

		// Samples the camera ray every rayLength units up to range; with rayLength 0.5 and range
		// 2, points i = 0 to 4 are tested.
		while (rayLength * i <= r){
			d = (transform.position - (player_pos + player_ray*i)).magnitude;
			if (d <= buttonRadius){
				return true;
			}
			i++;
		}
		return false;
	}

	void GetChopped(){
		chopped = true;
		transform.GetComponent<ParticleSystem>().Play();
		meshy.enabled = false;
	}

	void DieGracefully(){
		if (!this.GetComponent<ParticleSystem>().IsAlive()){
			Destroy(transform.parent.gameObject);
		}
	}

	void MakeStumpTower(){
		for (int i = 0; i < numStumps; i++){
			// Prefabs stack one unit apart, so 25 copies span 24 units above the stump.
			Instantiate(stumpPrefab, transform.position + Vector3.up*i , Quaternion.identity);
		}
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
		Destroy(transform.parent.gameObject);
	}

	void Glitch(){
		glitchTimer += Time.deltaTime;

		if (glitchTimer > glitchDuration){
			glitchTimer = 0f;
			meshy.enabled = !(meshy.enabled);
		}
	}
}
