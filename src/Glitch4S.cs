using UnityEngine;

public class Glitch4S : MonoBehaviour
{
    private bool activated;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!activated)
        {
            GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
            activated = true;
        }

        // Every entry teleports the player to this fixed spot, even after the bug has already been
        // reported.
        GameObject.FindWithTag("player").transform.position = new Vector3(130.5f, 4.5f, -145f);

    }
}
