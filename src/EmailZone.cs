using UnityEngine;

public class EmailZone : MonoBehaviour
{
    public int emailCode;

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
        // Fires on every entry by any collider; CheckForMail decides whether anything happens.
        GameObject.FindWithTag("email").transform.GetComponent<EmailNotif>().CheckForMail(emailCode);
    }
}
