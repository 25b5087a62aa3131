/*
 * Handles colliders leaving this trigger. The first exit levitates the object tagged "player"
 * through its FPSController, and the glitched flag keeps that to once.
 */
using UnityEngine;

public class Glitch0 : MonoBehaviour
{
    bool glitched;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerExit(Collider playa)
    {
        if (!glitched)
        {
            glitched = true;
            GameObject.FindWithTag("player").transform.GetComponent<FPSController>().Levitate(2f);
        }

        // This call sits outside the guard, so the outro is notified on every exit. When no outro
        // object exists, only an error is printed.
        NotifyPlayer();
    }

    void NotifyPlayer()
    {
        if (GameObject.FindWithTag("outro") != null)
        {
            GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
        }
        else
        {
            print("error: no outro UI found");
        }
    }
}
