/*
 * Releasing a number key from 0 to 3, on the main row or the keypad, notifies the outro UI of a
 * found bug, shows Dialogue_canvas_corrupt and destroys this panel.
 */
using UnityEngine;

public class DialoguePanel : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (Input.GetKeyUp(KeyCode.Alpha0) ||
            Input.GetKeyUp(KeyCode.Alpha1) ||
            Input.GetKeyUp(KeyCode.Alpha2) ||
            Input.GetKeyUp(KeyCode.Alpha3) ||
            Input.GetKeyUp(KeyCode.Keypad0) ||
            Input.GetKeyUp(KeyCode.Keypad1) ||
            Input.GetKeyUp(KeyCode.Keypad2) ||
            Input.GetKeyUp(KeyCode.Keypad3))
        {
            Activate();
        }
	}

    public void Activate()
    {
        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        GameObject.Find("Dialogue_canvas_corrupt").transform.GetComponent<Canvas>().enabled = true;
        // Destroying the object ends its Update, so later key releases have no effect.
        Destroy(transform.gameObject);
    }
}
