using UnityEngine;

public class GoldBar : MonoBehaviour
{
    public Transform tunnelDoor;
    private TunnelDoor myDoor;

    // Start is called before the first frame update
    void Start()
    {
        myDoor = tunnelDoor.GetComponent<TunnelDoor>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any collider entering adds gold to the door, and the bar removes itself so it counts once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {        
        myDoor.AddGold();
        Destroy(transform.gameObject);
    }
}
