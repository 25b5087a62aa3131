/*
 * Drives a metal-detector readout for one nugget. Entering the trigger shows yellow, coming within
 * the squared radius shows red, and releasing the left mouse button while red digs the nugget up.
 * Leaving the trigger resets the readout to green. The trigger events and the per-frame Update
 * share myState, which starts at GREEN as the enum's first value. After FOUND, the object waits
 * for its Animator to reach "Done" and then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldNugget : MonoBehaviour
{
    public Text metalStatus;
    private DetectedStatus myState;
    /// <summary>
    /// This is a squared distance, compared against sqrMagnitude so no square root is taken. A red
    /// radius of 3 units is entered as 9.
    /// </summary>
    public float redZoneSqr;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case DetectedStatus.GREEN:
                break;
            case DetectedStatus.YELLOW:

                CheckForRed();
                break;

            // The mouse release is checked before the distance, so a click on the same frame the
            // player steps out of the red zone still counts.
            case DetectedStatus.RED:
                if (Input.GetMouseButtonUp(0))
                {
                    FoundGold();
                }
                else
                {
                    CheckForYellow();
                }
                break;

            case DetectedStatus.FOUND:
                CheckDestroy();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Once Found, entering and leaving the trigger change nothing, so the destroy check goes on.
    /// </summary>
    private void OnTriggerEnter(Collider player)
    {
        if (myState != DetectedStatus.FOUND) SetToYellow();
    }

    private void OnTriggerExit(Collider player)
    {
        if (myState != DetectedStatus.FOUND) SetToGreen();
    }

    private void SetToGreen()
    {
        myState = DetectedStatus.GREEN;
        metalStatus.text = "Status:\nGreen";
        metalStatus.color = Color.green;
    }

    void SetToYellow()
    {
        myState = DetectedStatus.YELLOW;
        metalStatus.text = "Status:\nYellow";
        metalStatus.color = Color.yellow;
    }

    private void SetToRed()
    {
        myState = DetectedStatus.RED;
        metalStatus.text = "Status:\nRed";
        metalStatus.color = Color.red;
    }

    private void FoundGold()
    {
        myState = DetectedStatus.FOUND;

        // The particles are detached before they play, so they outlive the nugget's own destroy.
        Transform effects = transform.Find("Particles");

        effects.parent = null;
        effects.GetComponent<ParticleSystem>().Play();

        transform.GetComponent<Animator>().SetTrigger("found");

        metalStatus.text = "Status:\nGreen";
        metalStatus.color = Color.green;
    }

    private void CheckForYellow()
    {
        // Both distance checks use strict comparisons, so a player exactly on the radius stays in
        // the current state. For example, with redZoneSqr 16, a player at offset (3,0,4) gives 25
        // and turns the readout yellow.
        if ((GameObject.FindWithTag("player").transform.position - transform.position).sqrMagnitude > redZoneSqr)
        {
            SetToYellow();
        }
    }

    private void CheckForRed()
    {
        if ((GameObject.FindWithTag("player").transform.position - transform.position).sqrMagnitude < redZoneSqr)
        {
            SetToRed();
        }
    }

    private void CheckDestroy()
    {
        if (transform.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Done"))
        {
            Destroy(transform.gameObject);
        }
    }

    enum DetectedStatus
    {
        GREEN, 
        YELLOW,
        RED,
        FOUND
    }
}
