using UnityEngine;
using System.Collections.Generic; //just to get public lists made easy or dictionaries

public class NightGlitch : MonoBehaviour {
	/* This is to be added to any object that in addition to their regular behavior, triggers
	a red-tinge lighting state and completes the level */

	private bool hit = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other){
		// The hit flag makes sure later trigger entries do not report the bug again or change the
		// light again.
		if(!hit){
			hit = true;
			GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
			Light l = GameObject.Find("Night_light").transform.GetComponent<Light>();
			l.intensity = 2f;
			l.color = Color.red;
		}
	}
}
