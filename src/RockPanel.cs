using UnityEngine;

/// <summary>
/// Clicking while the camera points at the campfire shows this panel and reports the bug, once
/// only.
/// </summary>
public class RockPanel : MonoBehaviour
{
    private bool active;
    private Transform campFire;

    public float rayLength;
    public float buttonRadius;
    public float range;

    // Use this for initialization
    void Start()
    {
        campFire = GameObject.Find("Camp_fire_6").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!active && Input.GetMouseButtonUp(0))
        {
            if (CheckAllignment())
            {
                Activate();
            }
            else
            {
                print("not alligned");
            }
        }
    }

    /// <summary>
    /// Steps along the view ray in rayLength steps until range is passed, and checks whether any
    /// point is within buttonRadius of the fire. With range 10 and rayLength 2, points 0 to 5 are
    /// tested.
    /// </summary>
    bool CheckAllignment()
    {
        // initial vector, the forward vector times a length
        Vector3 init__Vector = Vector3.forward * rayLength;

        // apply the camera rotation to my vector
        var rotated__Vector = Quaternion.Euler(Camera.main.transform.eulerAngles) * init__Vector;
        var pos__Vector = Camera.main.transform.position; // get the cameras position as the starting point for my ray

        int numRay = 0;
        float thisDistance = 0.0f;
        float rangeRemaining = range;

        // A rayLength of zero or less never passes range, so the loop would not end.
        while ((rayLength * numRay) <= rangeRemaining)
        {
            // check magnitude of vector
            thisDistance = (campFire.position - (pos__Vector + (rotated__Vector * numRay))).magnitude;
            if (thisDistance <= buttonRadius)
            {
                return true;
            }
            numRay += 1;
        }

        return false;
    }

    void Activate()
    {
        active = true;
        transform.GetComponent<Canvas>().enabled = true;
        GameObject.FindWithTag("outro").transform.GetComponent<OutroUI>().NotifyBugFound();
    }
}
