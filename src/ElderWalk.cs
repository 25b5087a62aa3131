using UnityEngine;

public class ElderWalk : MonoBehaviour
{
    public float walkSpeed;

    public Vector3 direction;

    public bool started;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Direction is not normalized, so its length scales the walking speed too.
		if (started && !PauseUI.paused)
        {
            Walk();
        }
	}

    void Walk()
    {
        transform.position += direction * walkSpeed * Time.deltaTime;
    }
}
