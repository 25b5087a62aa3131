/*
 * Opens the level select while the player holds the left button inside the trigger, unless the TV
 * is locked or the smartphone canvas is enabled. The TV is locked while the office's latestEmail
 * is below id, and CheckLocked recomputes this after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class tv : MonoBehaviour {
	public bool nearTv;
	public bool locked;
	public int id;
	
	
	// Use this for initialization
	void Start () {
		nearTv = false;
		locked = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().latestEmail < id;
	}
	
	// Update is called once per frame
	void Update () {
		if (nearTv && !locked && Input.GetMouseButton(0)){
			PowerOn();
		}
	}

	private void OnTriggerEnter(Collider other) {
		nearTv = true;
	}

	private void OnTriggerExit(Collider other) {
		nearTv = false;
	}

	public void CheckLocked(){
		locked = GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().latestEmail < id;
	}

	void PowerOn(){
		if (!GameObject.FindWithTag("smartphone").transform.GetComponent<Canvas>().enabled){
			transform.Find("Level_select").GetComponent<LevelSelect>().Engage(true);
		}
	}
}
