/*
 * Every trigger entry teleports the player to a fixed position with zero rotation; only the first
 * entry also reports the bug.
 */
using UnityEngine;

public class StairsReset : MonoBehaviour {

    private bool hasBeenReset;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter(Collider other)
    {
        ResetPlayer();
    }

    void ResetPlayer()
    {
        if(!hasBeenReset)
        {
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
            hasBeenReset = true;
        }

        var player = GameObject.FindWithTag("player").transform;

        player.position = new Vector3(1.68f, 10.9f, -13.6f);
        player.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    }
}
