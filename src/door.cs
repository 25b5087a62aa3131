/*
 * Clicking while a collider is inside this door's trigger opens or shuts the door by turning its
 * first child 90 degrees about z and playing a sound. A locked door plays doorSounds[0] instead
 * and re-reads its lock. The lock is the inverse of the office manager's roofAccess, read at start
 * for roof doors and again on each blocked click.
 */
using UnityEngine;

public class door : MonoBehaviour
{
    public AudioClip[] doorSounds;
    AudioSource audioS;
    public bool open, locked;

    bool nearDoor;

    public bool roofAccess;

    Transform doorHandle;

	// Use this for initialization
	void Start ()
    {
        nearDoor = false;
        doorHandle = transform.GetChild(0);
        if (open)
        {
            // A door placed open starts with its handle already turned, so ToggleDoor's turns
            // match its state.
            doorHandle.Rotate(new Vector3(0, 0, -90));
        }
        audioS = transform.GetComponent<AudioSource>();

        if (roofAccess)
        {
            CheckLocked();
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		if (Input.GetMouseButtonDown(0))
        {
            if (nearDoor && !locked)
            {
                ToggleDoor();
            }
            else if (nearDoor)
            {
                audioS.clip = doorSounds[0];
                audioS.Play();
                CheckLocked();
            }
        }
	}

    public void CheckLocked()
    {
        locked = !GameObject.FindWithTag("office").transform.GetComponent<OfficeManager>().roofAccess;
    }

    void OnTriggerEnter(Collider collide)
    {
        nearDoor = true;
    }

    void OnTriggerExit(Collider collide)
    {
        nearDoor = false;
    }

    void ToggleDoor()
    {
        if (open)
        {
            doorHandle.Rotate(new Vector3(0, 0, 90));
            open = false;
            audioS.clip = doorSounds[1];
            audioS.Play();
        }
        else
        {
            doorHandle.Rotate(new Vector3(0, 0, -90));
            open = true;
            // doorSounds[0] is played both when opening and when a locked door is clicked, and
            // doorSounds[1] when closing.
            audioS.clip = doorSounds[0];
            audioS.Play();
        }
    }
}
