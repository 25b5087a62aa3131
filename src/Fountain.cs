/*
 * While a collider is inside this trigger, one left click turns the first child's particle colour
 * dark grey and notifies the outro UI of a found bug; later clicks do nothing.
 */
using UnityEngine;

public class Fountain : MonoBehaviour
{
    bool withinRange;
    bool glitched;
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (withinRange && !glitched && Input.GetMouseButtonDown(0))
        {
            GlitchOut();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        withinRange = true;
    }

    /// <summary>
    /// Cleared by the first collider to leave, even if another collider is still inside.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        withinRange = false;
    }

    void GlitchOut()
    {
        glitched = true;
        ParticleSystem ps = transform.GetChild(0).GetComponent<ParticleSystem>();
        var main = ps.main;
        main.startColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        GameObject.FindWithTag("outro").GetComponent<OutroUI>().NotifyBugFound();
    }
}
