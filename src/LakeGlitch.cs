using UnityEngine;

public class LakeGlitch : MonoBehaviour
{
    bool activated;
    // Start is called before the first frame update
    void Start()
    {
        // Places the player at the origin, facing forward, with its height locked, when this
        // object starts.
        Transform player = GameObject.FindWithTag("player").transform;
        player.position = new Vector3(0f, 2f, 0f);
        player.eulerAngles = new Vector3(0f, 0f, 0f);
        player.GetComponent<FPSController>().LockHeight(true, 0f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The first exit from the trigger by any collider reports the bug.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (!activated)
        {
            activated = true;
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        }
    }
}
