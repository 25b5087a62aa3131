/*
 * Opens the chest the first time any collider enters its trigger: it fires the open animation
 * trigger, plays the sound, sets goldText to "Gold: NaN" and calls NotifyBugFound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Treasure : MonoBehaviour {
	AudioSource audioS;

	public Text goldText;
	bool opened;

	// Use this for initialization
	void Start () {
		audioS = transform.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider other) {
		if (!opened){
			transform.GetComponent<Animator>().SetTrigger("open");
			goldText.text = "Gold: NaN";
			audioS.Play();
			GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
			opened = true;
		}
	}
}
