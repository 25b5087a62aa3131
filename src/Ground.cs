using UnityEngine;

public class Ground : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Reports on every entry by any collider, with no one-time flag.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {

        print("player hit ground");

        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
    }
}
