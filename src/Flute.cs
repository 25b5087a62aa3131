using UnityEngine;

public class Flute : MonoBehaviour
{
    public bool isFlat;
    bool activated;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider other)
    {
        transform.GetComponent<AudioSource>().Play();
        // The sound plays on every entry, but only a flat flute reports its bug, once.
        if (isFlat && !activated)
        {
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
            activated = true;
        }
    }
}
