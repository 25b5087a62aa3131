using UnityEngine;

public class LeafPile : MonoBehaviour
{
    public float shrinkRate;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool Shrink()
    {
        // shrinkRate is the factor per 0.017 seconds, so it is raised to the frame's share of that:
        // at 30 fps each frame shrinks by about shrinkRate squared, and the speed holds at any rate.
        transform.localScale *= Mathf.Pow(shrinkRate, Time.deltaTime / 0.017f);

        // Returns true on the call that destroys the pile, so callers can stop shrinking it.
        if(transform.localScale.x < 0.05)
        {
            Destroy(transform.gameObject);
            return true;

            
        }


        return false;
    }
}
