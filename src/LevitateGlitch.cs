using UnityEngine;
using System.Collections.Generic; //just to get public lists made easy or dictionaries

/// <summary>
/// Counts arches reported by other objects and levitates the player once the count reaches
/// maxArches (5).
/// </summary>
public class LevitateGlitch : MonoBehaviour {
	/* script that when attack, causes the player to begin levitation */
	public int archCounter;
	private int maxArches = 5;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void AdditionalArch(){
		/* Called by arch of lifebuoy when counter is more than once */
		archCounter++;
		// Uses >=, so every arch after the fifth calls LevitatePlayer again, which repeats
		// Levitate and NotifyBugFound.
		if(archCounter>=maxArches){
			LevitatePlayer();
		}
	}

	private void LevitatePlayer(){

		print("levitating");
		GameObject.FindWithTag("player").transform.GetComponent<FPSController>().Levitate(1f);
		GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
	}
}
