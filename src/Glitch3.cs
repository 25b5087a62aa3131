using UnityEngine;

public class Glitch3 : MonoBehaviour
{
    private bool glitched;

    // Start is called before the first frame update
    void Start()
    {
        print("yes hellow I exist");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both trigger and collision entries report the bug, and the flag makes sure it is reported
    /// only once, whichever happens first.
    /// </summary>
    private void OnTriggerEnter(Collider player)
    {
        if (!glitched)
        {
            GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
            glitched = true;
        }
    }

    private void OnCollisionEnter(Collision player)
    {
        if(!glitched)
        {
            GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
            glitched = true;
        }
    }


}
