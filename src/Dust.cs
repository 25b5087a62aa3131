using UnityEngine;

public class Dust : MonoBehaviour
{
    Transform frameCounter;

    public bool activated;

    // Use this for initialization
    void Start ()
    {
        // Needs an object tagged frame_counter carrying FrameRateController.
        frameCounter = GameObject.FindWithTag("frame_counter").transform;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnTriggerEnter(Collider other)
    {
        // Each dust zone counts toward the lag total only once, and only while the level manager has it enabled.
        if (!activated && enabled)
        {
            activated = true;
            transform.GetComponent<ParticleSystem>().Play();
            frameCounter.GetComponent<FrameRateController>().SlowFrames();
        }
    }
}
