using UnityEngine;

/// <summary>
/// Older state of a bug that counts as found only once it has been made visible.
/// </summary>
public class OlderScroll : MonoBehaviour
{
    private bool isVisible; // keep track if the bug is visible or not

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowScroll() // makes the older state of the bug visible
    {
        isVisible = true;
        transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        // Touching it while hidden does nothing.
        if (isVisible)
        {
            GlitchScroll();
        }
    }

    void GlitchScroll() // the function called when the older version of the
                        // bug encounters the player. It displays the
                        // notification pop-up for finding the bug,
                        // and then destroys itself
    {
        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
        // Destroying it means the bug can be reported only once.
        Destroy(transform.gameObject);
    }
}
