using UnityEngine;
using System.Collections.Generic; //to implement lists (FSMs)

/// <summary>
/// Breaks the boat one random child at a time, every decayTime seconds of player movement. When it
/// is nearly gone, it signals that the bug was found.
/// </summary>
public class LightBoat : MonoBehaviour {
	/* Script that causes a boat to have longevity 
	to the player's movement, and decays over time */

	public float decayTime;
	private float decayTimer;
	public FPSController player;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag("player").transform.GetComponent<FPSController>();
	}
	
	// Update is called once per frame
	void Update () {
		// Time only builds up while the player is moving and the game is not paused, so standing
		// still keeps the boat intact.
		if((player.movement != Vector3.zero) && (!PauseUI.paused)){
			Decay();
		}
	}

	private void Decay(){
		/* Count down to boat being broken */
		decayTimer+= Time.deltaTime;
		// The timer resets after each break, so with decayTime 2 one piece falls for roughly every
		// 2 seconds of movement.
		if(decayTimer>decayTime){
			FallApart();
			decayTimer = 0;
		}
	}

	private void FallApart(){
		/* destroy a random piece of the body. Destroy
		the script if there are no more children objects */

		/* destroy random body */
		Destroy(transform.GetChild(Random.Range(0,transform.childCount)).gameObject);

		/* level is finished, notify it */
		if(transform.childCount<=1){
			GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
			Destroy(transform.gameObject);  //destroys script with it
		}
	}
}
