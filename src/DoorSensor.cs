using UnityEngine;

public class DoorSensor : MonoBehaviour
{
    public Transform caveDoor;

    bool triggered;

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
        // Fires the extra arch only once per scene load.
        if (!triggered)
        {
            triggered = true;
            caveDoor.GetComponent<CaveDoor>().AdditionalArch();
        }
    }
}
